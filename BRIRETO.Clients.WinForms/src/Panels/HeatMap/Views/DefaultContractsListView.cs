/*
 * Shows default contracts with a per-row include checkbox and one aggregate checkbox drawn in the
 * header of the empty-named column. Header clicks write one excluded value to every item through
 * the shared DefaultContractsStateManager. A row click inverts one item's state, and that value is
 * then copied to the rest of the selection captured on mouse-down. After each list change the
 * manager reloads its states and the header checkbox is recomputed from them.
 */
using System.Windows.Forms;

using BRIRETO.Clients.WinForms.Panels.HeatMap.State;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.ListEventActions;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap.Views
{
    using System;
    using System.Drawing;
    using System.Windows.Forms.VisualStyles;

    public sealed class DefaultContractsListView : HeatMapListViewBase<DefaultContractsList, DefaultContractsView>
    {
        internal DefaultContractsStateManager StateManager { get; }

        public DefaultContractsListView()
        {
            _aggregatedState = CheckBoxState.UncheckedNormal;

            // The same manager instance goes to the column view, so the row checkboxes and this
            // header read and write one set of excluded flags.
            StateManager = new DefaultContractsStateManager();
            StateManager.ExcludedStateInverted += OnExcludedStateInverted;
            ColumnView.SetStateManager(StateManager);
        }


        #region [Event handlers]

        /// <summary>
        /// Header checkbox state: checked when every item is included, unchecked when every item is
        /// excluded, mixed otherwise, and UncheckedDisabled for an empty list.
        /// </summary>
        private CheckBoxState _aggregatedState;


        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            if(Columns[e.Column].Name == string.Empty)
            {
                // Mixed or unchecked becomes checked. Checked, or the disabled state, becomes
                // unchecked.
                _aggregatedState = 
                    _aggregatedState == CheckBoxState.MixedNormal ||
                    _aggregatedState == CheckBoxState.UncheckedNormal ?
                        CheckBoxState.CheckedNormal :
                        CheckBoxState.UncheckedNormal;

                foreach(var state in List)
                {
                    // Items are excluded exactly when the header ends unchecked, so checked means
                    // include all.
                    StateManager.SetExcludedState(
                        state,
                        _aggregatedState == CheckBoxState.UncheckedNormal);
                }

                Invalidate();
            }
            else
                base.OnColumnClick(e);
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            if(Columns[e.ColumnIndex].Name == string.Empty)
            {
                var point = e.Bounds.Location;
                var size = CheckBoxRenderer.GetGlyphSize(e.Graphics, _aggregatedState);

                e.DrawBackground();
                // Centers the glyph in the header cell. For a width of 30 and a glyph width of 13,
                // 15 − 6.5 = 8.5, which rounds to even, giving 8. The vertical offset uses integer
                // division: for a height of 20, 10 − 6 = 4.
                point.Offset(
                    (int)Math.Round(e.Bounds.Width/2d - size.Width/2d, MidpointRounding.ToEven),
                    e.Bounds.Height/2 - size.Height/2);
                CheckBoxRenderer.DrawCheckBox(e.Graphics, point, _aggregatedState);
            }
            else
            {
                e.DrawDefault = true;
                base.OnDrawColumnHeader(e);
            }
        }

        protected override void OnListChanged(
            BaseExtList<VolatilityState> sender,
            ListEventArgs<VolatilityState> args)
        {
            base.OnListChanged(sender, args);

            // The base handler runs first, then the manager reloads its states, so the aggregate
            // is computed from states that match the current list.
            StateManager.ReloadStates(List);
            UpdateCheckBoxState();
        }

        private void UpdateCheckBoxState()
        {
            // Starts disabled so an empty list keeps a disabled header. The loop stops at the
            // first mixture of excluded and included items.
            var state = CheckBoxState.UncheckedDisabled;
            foreach(var s in List)
            {
                if(StateManager.IsExcluded(s))
                {
                    if(state == CheckBoxState.CheckedNormal)
                    {
                        state = CheckBoxState.MixedNormal;
                        break;
                    }
                    else
                        state = CheckBoxState.UncheckedNormal;
                }
                else
                {
                    if(state == CheckBoxState.UncheckedNormal)
                    {
                        state = CheckBoxState.MixedNormal;
                        break;
                    }
                    else
                        state = CheckBoxState.CheckedNormal;
                }
            }
            if(_aggregatedState != state)
            {
                _aggregatedState = state;
                // Repaints only when the aggregate actually changed.
                Invalidate(true);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Captures the selection before the base handler processes the click, so
            // InvokeForSelected later works on the rows that were selected before it.
            StoreSelection();
            base.OnMouseDown(e);
        }

        private void OnExcludedStateInverted(object sender, VolatilityState state)
        {
            // By now the manager has inverted this item, so its new value is copied to every other
            // stored selected item.
            var excluded = StateManager.IsExcluded(state);
            InvokeForSelected(state, s => StateManager.SetExcludedState(s, excluded));
        }

        #endregion


        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                // Detaches from the manager so the manager no longer holds this control through
                // the handler.
                StateManager.ExcludedStateInverted -= OnExcludedStateInverted;
            }
            base.Dispose(disposing);

        }
    }
}
