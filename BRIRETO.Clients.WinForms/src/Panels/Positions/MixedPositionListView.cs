using System.Collections.Generic;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Positions;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.Filtering.Filters;
using LanguageExt;
using Brush = System.Drawing.Brush;

namespace BRIRETO.Clients.WinForms.Panels.Positions
{
    /// <summary>
    /// List view displaying both average and detailed positions.
    /// Should be used only with TreeList that heteregenous collection 
    /// of items.
    /// </summary>
    public class MixedPositionListView : TreeListView<IPositionWrapper, MixedPositionList, AvgPositionView>
    {
        public MixedPositionListView()
        {

            _CustomColor = CustomColor.Fore;
        }
    }
}
