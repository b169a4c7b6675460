/*
 * A strategy condition that clears the way for an exit. It cancels every order that is not
 * read-only and not yet stopped, belongs to the position's account directly or through an
 * allocation block, and has the same exit contract key. It fires its actions once none of these
 * remain. Cancel requests are queued in the strategy context. An OrderStateChanged handler and a
 * 100 ms WinForms timer re-check the orders, and only a timer tick that finds nothing left to
 * cancel fires the actions. The handler is removed and the timer disposed just before firing.
 */
using BRIRETO.Api;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.Domain.OrderStrategies.OrderActions;
using System;
using System.Linq;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Classes.Strategy.Exit
{
    class ClosePosition : StrategyCondition
    {
        protected readonly StrategyAction[] Actions;
        protected readonly string Comment;
        protected readonly IPositionWrapper Position;
        protected readonly bool Recursion;
        protected IStrategyContext Context;
        private readonly Action<string> _log;
        private Timer _timer;

        public ClosePosition(IPositionWrapper position, bool recursion, string comment, params StrategyAction[] actions)
            :this(position, recursion, comment, msg => { }, actions)
        {
        }

        public ClosePosition(IPositionWrapper position, bool recursion, string comment, Action<string> log, params StrategyAction[] actions)
            : base(actions)
        {
            Position = position;
            Actions = actions;
            Recursion = recursion;
            Comment = comment;
            _log = log;
        }

        ITalriTia Client
        {
            get { return Global.Global.Client; }
        }

        /// <summary>
        /// An order that is final or in StoppingPaused counts as stopped and needs no cancel.
        /// </summary>
        static bool OrderIsStopped(IOrder order)
        {
            return order.IsFinalState || order.CurrentState == OrderState.StoppingPaused;
        }

        /// <summary>
        /// Returns true while any matching order is still active, even if its cancel was already
        /// sent on an earlier pass.
        /// </summary>
        bool CancelWorkingOrders()
        {
            var result = false;
            var posContractKey = PositionExitContractKey.Create(Position);
            foreach (var order in Client.Orders.Get())
            {
                if (order.IsReadOnly)
                    continue;
                // An order on a block matches when the block's name equals the position's account
                // spec or any item in the block uses that account.
                if (order.AllocationBlock != null)
                {
                    if (order.AllocationBlock.Name != Position.Account.Spec
                        && order.AllocationBlock.Items.Values.All(item => item.Account.Spec != Position.Account.Spec))
                        continue;
                }
                else if (order.Account.Spec != Position.Account.Spec)
                    continue;

                // Matching uses PositionExitContractKey, so a custom compound order is compared by
                // its compound key and not by its contract ID.
                if (PositionExitContractKey.Create(order) != posContractKey)
                    continue;
                var orderActionId = order.ID.ToString();
                if (OrderIsStopped(order))
                    continue;
                result = true;
                // The order ID string is also its context key. Adding the order before queuing the
                // cancel makes later passes skip it, so each order gets at most one cancel
                // request.
                if (Context[orderActionId] == null)
                {
                    Context.AddOrder(new StrategyOrder(order, orderActionId));
                    _log($"Cancel request for #{order.TicketNumber}");

                    new QueuedOrder(orderActionId, new CancelOrder(orderActionId)).Execute(Context);
                }
            }
            return result;
        }

        /// <summary>
        /// When disconnected, nothing happens and no handler is attached. The handler is attached
        /// before cancelling so that no state change is missed.
        /// </summary>
        public override void Execute(IStrategyContext context)
        {
            Context = context;
            if (!Client.Connection.Aggregate.IsConnected)
                return;
            AssignGlobalHandlers();
            // Even with nothing to cancel, the exit goes through the timer, which checks once more
            // before firing.
            if (!CancelWorkingOrders())
                ScheduleExitAction();
        }

        private void ExecuteExitAction()
        {
            DestroyTimer();
            RemoveGlobalHandlers();
            Fire(Context);
        }

        private void ScheduleExitAction()
        {
            // Destroying the old timer first keeps at most one tick pending; each reschedule
            // restarts the 100 ms wait.
            DestroyTimer();            
            CreateTimer(100);
        }

        private void CreateTimer(int milliseconds)
        {
            _timer = new System.Windows.Forms.Timer
                     {
                         Enabled = false,
                         Interval = milliseconds
                     };
            _timer.Tick += Timer_Tick;
            _timer.Enabled = true;
        }

        private void DestroyTimer()
        {
            if (_timer != null)
            {
                _timer.Enabled = false;
                _timer.Tick -= Timer_Tick;
                _timer.Dispose();
                _timer = null;
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Ignores ticks from a timer that has since been replaced or destroyed.
            if (_timer == null || _timer != sender)
                return;
            DestroyTimer();
            // If new active orders turned up, this neither fires nor reschedules; the next stop
            // event schedules the exit again.
            if (!CancelWorkingOrders())
                ExecuteExitAction();
        }

        private void AssignGlobalHandlers()
        {
            Client.Orders.OrderStateChanged += Global_OnOrderStateChanged;
        }

        private void RemoveGlobalHandlers()
        {
            Client.Orders.OrderStateChanged -= Global_OnOrderStateChanged;
        }

        /// <summary>
        /// Reacts only to orders this condition put into the context that have now stopped, and
        /// re-checks when one does.
        /// </summary>
        private void Global_OnOrderStateChanged(ITalriTia client, OrderStateChangedEventArgs args)
        {
            var order = Context[args.Order.ID.ToString()];
            if (!OrderIsStopped(args.Order) || order == null)
                return;
            if (!CancelWorkingOrders())
                ScheduleExitAction();
        }
    }
}
