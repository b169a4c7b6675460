/*
 * Builds the volatile-contracts heat map: a view with a checkbox column for dismissing alerts, a
 * list filtered to non-excluded volatile contracts, and a list view that drives alert states and
 * blinking. The list view hands each alert decision to a pluggable behavior. That behavior must be
 * set through SetVolatilityStateBehavior before list events arrive, because the handlers call it
 * without a null check. A WinForms timer toggles the shared colorer's highlight flag and refreshes
 * alerted rows, running only while the list has items. Dismissing an alert in the view mutes that
 * row, and the list view then mutes rows through InvokeForSelected.
 */
using BRIRETO.Clients.WinForms.Panels.HeatMap.Filters;
using BRIRETO.Clients.WinForms.Panels.HeatMap.State;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.ListEventActions;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtListView;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Behaviors = BRIRETO.Clients.WinForms.Panels.HeatMap.State.Behaviors;
using Formats = BRIRETO.WinForms.ExtList.Formats;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap.Views
{
    public sealed class VolatileHeatMapView : HeatMapView
    {
        public delegate void AlertDismissedHandler(object sender, VolatilityState state, VolatilityAlertState oldAlertState);

        new private sealed class AlertStateStyle : ColumnStyle<VolatilityState>
        {
            public AlertStateStyle()
                : base(Singleton<AlertStateStyleFormatter>.Instance) {}

            // ReSharper disable once ClassNeverInstantiated.Local
            private sealed class AlertStateStyleFormatter : Formats.Formatter<VolatilityState>
            {
                public override string Format(VolatilityState item)
                {
                    return item.AlertState.ToString();
                }
            }
        }

        public VolatileHeatMapView()
        {
            AddColumns(
                // Column that checks for alerts that have been dismissed
                new CheckBoxColumn<VolatilityState>("Dismiss Alert", Singleton<AlertStateStyle>.Instance, s => s,
                    GetAlertState, DismissAlert));
        }

        /// <summary>
        /// Alerted shows a checked box and Muted an unchecked one; any other state hides the box,
        /// so only rows that are or were alerted offer dismissal.
        /// </summary>
        private static CheckBoxCellState GetAlertState(VolatilityState state)
        {
            switch (state.AlertState)
            {
                case VolatilityAlertState.Alerted:
                    return CheckBoxCellState.Checked;
                case VolatilityAlertState.Muted:
                    return CheckBoxCellState.Unchecked;
                default:
                    return CheckBoxCellState.NotVisible;
            }
        }

        private void DismissAlert(VolatilityState state)
        {
            // The prior state is captured before muting so AlertDismissed subscribers can tell
            // what was dismissed.
            var oldState = state.AlertState;
            state.SetMutedState();

            AlertDismissed?.Invoke(this, state, oldState);
        }

        public event AlertDismissedHandler AlertDismissed;
    }

    public sealed class VolatileList : HeatMapListBase
    {
        public VolatileList()
        {
            // Joins the exclusion filter and the volatility filter with And, using shared
            // singleton instances.
            Filter
                = Singleton<ExcludedContractFilter>.Instance
                    .And(Singleton<VolatileContractFilter>.Instance);
        }
    }

    public sealed class VolatileListView : HeatMapListViewBase<VolatileList, VolatileHeatMapView>
    {
        #region Volatility Colorer
        public AlertedVolatilityColorer VolatilityColorer { get; }
        #endregion

        #region State Behavior
        private Behaviors.IAlertStateBehavior _alertStateBehavior;

        public Behaviors.AlertStateBehaviorType AlertStateBehaviorType => _alertStateBehavior.Type;

        public void SetVolatilityStateBehavior(Behaviors.IAlertStateBehavior behavior)
        {
            _alertStateBehavior = behavior ?? throw new ArgumentNullException(nameof(behavior));

            // Each row is first reset and then re-evaluated under the new behavior, and the list
            // is refreshed once at the end.
            UpdateAlertedStates((b, state) =>
            {
                b.ResetAlertedState(state);
                b.UpdateAlertedState(state);
            });

            // Execute trigger resetting for triggered behaviors
            (_alertStateBehavior as Behaviors.ITriggeredAlertStateBehavior)?.ResetTriggers();
        }
        #endregion

        #region Blink Timer
        internal const int MinimumBlinkInterval = 250;
        internal const int MaximumBlinkInterval = 2000;
        internal const int DefaultBlinkInterval = 500;

        private readonly Timer _blinkTimer;

        public int VolatileBlinkInterval
        {
            get => _blinkTimer.Interval;
            // Clamps to the range 250 to 2000 ms; for example, 100 becomes 250 and 5000 becomes
            // 2000.
            set => _blinkTimer.Interval = Math.Min(Math.Max(value, MinimumBlinkInterval), MaximumBlinkInterval);
        }
        #endregion

        #region Event Handling
        public event EventHandler HasAlertedItems;
        #endregion

        public VolatileListView()
        {
            // Setup blink timer
            _blinkTimer = new Timer {Interval = DefaultBlinkInterval};

            // Setup color share handling
            VolatilityColorer = Singleton<AlertedVolatilityColorer>.Instance;
            CustomColor = CustomColor.Fore;
            // The default column is colored by the singleton colorer, whose IsHighlighted flag the
            // blink timer toggles.
            ColumnView.DefaultColumn.Style.Colorer = VolatilityColorer;

            // Setup blink timer event handler
            _blinkTimer.Tick += OnBlinkTimerTick;

            // Register to alert dismissed event
            ColumnView.AlertDismissed += OnAlertDismissed;
        }

        protected override void OnListChanged(BaseExtList<VolatilityState> sender, ListEventArgs<VolatilityState> args)
        {
            base.OnListChanged(sender, args);

            // Reset re-evaluates every row. Add rechecks the timer, evaluates the new row and
            // scrolls it into view. Change only updates the trigger of triggered behaviors.
            switch (args.ActionType)
            {
                case ListActionType.Reset:
                    UpdateAlertedStates((b, state) => b.UpdateAlertedState(state));
                    break;
                case ListActionType.Add:
                    UpdateBlinkTimerState();
                    UpdateAlertedState(args.Item, args.Index, true);
                    break;
                case ListActionType.Change:
                    // Update alert trigger for triggered behaviors
                    (_alertStateBehavior as Behaviors.ITriggeredAlertStateBehavior)?.UpdateTriggerState(args.Item);
                    break;
            }
        }

        protected override void OnContractVolatilityStateChanged(object sender, VolatilityState state, int index)
        {
            // The alert is evaluated before the base handler runs, and a new alert from a state
            // change does not scroll the row into view.
            UpdateAlertedState(state, index, false);

            base.OnContractVolatilityStateChanged(sender, state, index);
        }

        private void UpdateAlertedState(VolatilityState state, int index, bool ensureVisible)
        {
            // The behavior returns true when it changed the row's alert. Only then is the row
            // scrolled to, when asked and the index is inside the list, marked changed, and
            // HasAlertedItems raised.
            if (_alertStateBehavior.UpdateAlertedState(state))
            {
                if (ensureVisible && index < List.Count)
                    EnsureVisible(index);

                List.ChangedAt(index);

                HasAlertedItems?.Invoke(this, EventArgs.Empty);
            }
        }

        private void UpdateAlertedStates(Action<Behaviors.IAlertStateBehavior, VolatilityState> update)
        {
            // Setting the timer first means an empty list stops blinking and leaves the colorer
            // highlighted before the rows are updated.
            UpdateBlinkTimerState();

            foreach (var state in List)
            {
                update(_alertStateBehavior, state);
            }

            RefreshList();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            StoreSelection();

            base.OnMouseDown(e);
        }

        private void OnAlertDismissed(object sender, VolatilityState state, VolatilityAlertState oldAlertState)
        {
            InvokeForSelected(state, s => s.SetMutedState());
        }

        private void UpdateBlinkTimerState()
        {
            // With no items the timer stops and the highlight is forced on, so the colorer is not
            // left in its unhighlighted phase.
            _blinkTimer.Enabled = List.Count > 0;

            if (!_blinkTimer.Enabled)
            {
                VolatilityColorer.IsHighlighted = true;
            }
        }

        private void OnBlinkTimerTick(object sender, EventArgs e)
        {
            // The timer is stopped for the tick and re-enabled in finally when items remain, so
            // ticks cannot overlap and a failing refresh does not leave blinking stopped.
            _blinkTimer.Stop();

            try
            {
                VolatilityColorer.IsHighlighted = !VolatilityColorer.IsHighlighted;
                List.UpdateAlerted();
            }
            finally
            {
                UpdateBlinkTimerState();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribes from the timer and the view, so neither calls back into this
                // control after disposal.
                _blinkTimer.Stop();
                _blinkTimer.Tick -= OnBlinkTimerTick;
                _blinkTimer.Dispose();

                ColumnView.AlertDismissed -= OnAlertDismissed;
            }
            base.Dispose(disposing);
        }
    }
}
