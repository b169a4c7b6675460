/*
 * List view control that shows an AccountDetailedPositionList through DetailedPositionView rows,
 * with the Fore custom-color mode set in its constructor.
 */
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Views.Positions
{
    public class DetailedPositionListView : BRIRETO.WinForms.ExtListView.ExtListView<IPositionWrapper, AccountDetailedPositionList, DetailedPositionView>
    {
        public DetailedPositionListView()
        {
            _CustomColor = CustomColor.Fore;
        }
    }
}
