/*
 * Raises an item-changed notification at the item's index; items not in the list are ignored.
 */
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.DdeApi.Views
{
    public class BaseExtList<T> : BRIRETO.WinForms.ExtList.BaseExtList<T>
    {
        public override void Changed(T item)
        {
            int ind = IndexOf(item);

            if (ind > -1)
            {
                RaiseItemChanged(ind, item);
            }
        }
    }
}
