/*
 * Defines an editable list of allocation block item templates, along with its backing list, its
 * column view and its row colouring. The list starts empty. The view shows each item's name, lot
 * count and trader name, and colours a row red when the item reports itself invalid through
 * IsValid.
 */
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Traders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;
using System.Collections.Generic;
using System.Drawing;
using UIAllocationBlockItemTemplate = BRIRETO.Clients.WinForms.Classes.UIAllocationBlockItemTemplate;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public class AllocBlockItemsListView : EditableListView<UIAllocationBlockItemTemplate, AllocBlockItemsList, AllocBlockItemsView>
    {
        public AllocBlockItemsListView()
        {
        }
    }

    public class AllocBlockItemsList : BaseExtList<UIAllocationBlockItemTemplate>
    {
        public AllocBlockItemsList()
        {
            // Starts with an empty list rather than loading items from any source.
            Load(new List<UIAllocationBlockItemTemplate>());
        }
    }

    public class AllocBlockItemsView : ExtView<UIAllocationBlockItemTemplate>
    {
        public AllocBlockItemsView()
            : base(Singleton<AllocBlockItemsColorer>.Instance)
        {
            AddColumns(
                 new Column<string>("Account Name", t => t.Name),
                 new Column<int>("Lots", t => t.Lots),
                 new Column<string>("User", ab => ab.Account?.Trader == null ? "" : ab.Account.Trader.Name)
             );
        }
    }

    public class AllocBlockItemsColorer : Colorer<UIAllocationBlockItemTemplate>
    {
        public override Color Get(UIAllocationBlockItemTemplate item)
        {
            if (!item.IsValid())
                return Color.Red;
            return SystemColors.WindowText;
        }
    }
}
