/*
 * Heat-map column layout without volatility columns, with an include checkbox inserted as the
 * first column. The checkbox shows checked for non-excluded items, and a click inverts the item's
 * excluded state in the manager. SetStateManager must be called before any cell is read or
 * clicked, because every lambda dereferences _manager.
 */
namespace BRIRETO.Clients.WinForms.Panels.HeatMap.Views
{
    using State;
    using BRIRETO.WinForms.ExtList;

    public sealed class DefaultContractsView : HeatMapView
    {
        private DefaultContractsStateManager _manager;

        public DefaultContractsView() : base(false)
        {
            InsertColumns(
                0,
                new CheckBoxColumn<bool>(
                    string.Empty,
                    s => !_manager.IsExcluded(s),
                    s => _manager.IsExcluded(s) ? CheckBoxCellState.Unchecked : CheckBoxCellState.Checked,
                    s => _manager.InvertExcludedState(s)));
        }

        internal void SetStateManager(DefaultContractsStateManager manager)
        {
            _manager = manager;
        }

    }
}
