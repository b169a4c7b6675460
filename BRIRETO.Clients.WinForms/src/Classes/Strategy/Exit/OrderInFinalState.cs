/*
 * An order condition that fires once the named order reaches a final state, once the optional
 * timeout elapses, or at once if the context holds no such order. StopTimer sets the _fired flag,
 * after which neither the timer nor later order changes fire again.
 */
using System;
using System.Windows.Forms;
using BRIRETO.Domain.OrderStrategies;

namespace BRIRETO.Clients.WinForms.Classes.Strategy.Exit
{
    public class OrderInFinalState : OrderCondition
    {
        /// <summary>
        /// The timeout is in milliseconds; zero or less creates no timer, so only the order's state
        /// can fire the condition.
        /// </summary>
        private readonly int _timeout;
        private readonly Timer _timer;
        private bool _fired;
        private IStrategyContext _context;

        public OrderInFinalState(string name, int timeout, params StrategyAction[] actions)
            : base(name, actions)
        {
            _timeout = timeout;
            if (timeout > 0)
            {
                _timer = new Timer
                         {
                             Interval = timeout
                         };
                _timer.Tick += _Timer_Tick;
                _timer.Enabled = false;
            }
        }

        private void _Timer_Tick(object sender, EventArgs e)
        {
            // A tick that comes before any Execute has no context to fire with, so it is ignored.
            if (_context == null)
                return;
            if (!_fired)
                Fire(_context);
            StopTimer();
        }

        public override void Execute(IStrategyContext context)
        {
            _context = context;
            if (context[OrderName] == null)
            {
                StopTimer();
                Fire(context);
                return;
            }
            // The countdown starts on the first Execute; later calls do not restart a running
            // timer.
            if (_timer != null && _timeout > 0 && !_timer.Enabled)
                _timer.Enabled = true;
            base.Execute(context);
        }

        /// <summary>
        /// Returns true when it fires now or has already fired, and false to keep waiting for a
        /// final state.
        /// </summary>
        protected override bool OrderChanged(IStrategyContext context, IStrategyOrder order)
        {
            if (_fired)
                return true;
            _context = context;
            if (order.IsFinalState)
            {
                StopTimer();
                Fire(context);
                return true;
            }            
            return false;
        }

        /// <summary>
        /// Sets _fired even when there is no timer, which marks the condition as done for both
        /// paths.
        /// </summary>
        private void StopTimer()
        {
            _fired = true;
            if (_timer != null)
            {
                _timer.Enabled = false;
                _timer.Tick -= _Timer_Tick;
                _timer.Dispose();
            }
        }
    }
}
