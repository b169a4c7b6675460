/*
 * A condition that fires its actions after a WinForms timer delay. The delay is fixed when the
 * condition is built: 100 ms by default, and zero or negative fires at once.
 */
using System.Windows.Forms;
using BRIRETO.Domain.OrderStrategies;

namespace BRIRETO.Clients.WinForms.Classes.Strategy.Exit
{
    public class DelayStrategyCondition : StrategyCondition
    {
        private readonly int _milliseconds;
        private Timer _timer;

        /// <summary>
        /// The factory is read only once, in the constructor, so the interval cannot change
        /// afterwards.
        /// </summary>
        public abstract class IntervalFactory
        {
            public abstract int GetMilliseconds();
        }

        public class DefaultIntervalFactory : IntervalFactory
        {
            private readonly int _milliseconds;

            public DefaultIntervalFactory(int milliseconds)
            {
                _milliseconds = milliseconds;
            }

            public override int GetMilliseconds()
            {
                return _milliseconds;
            }
        }

        public DelayStrategyCondition(params StrategyAction[] actions)
            : this(new DefaultIntervalFactory(100), actions)
        {
        }

        public DelayStrategyCondition(IntervalFactory intervalFactory, params StrategyAction[] actions)
            : base(actions)
        {
            _milliseconds = intervalFactory.GetMilliseconds();
        }

        public override void Execute(IStrategyContext context)
        {
            if (_milliseconds <= 0)
            {
                Fire(context);
                return;
            }
            // The context rides in the timer's Tag so the tick handler can fire with it.
            _timer = new Timer
                     {
                         Interval = _milliseconds,
                         Enabled = false,
                         Tag = context
                     };
            _timer.Tick += timer_Tick;
            _timer.Enabled = true;
        }

        private void timer_Tick(object sender, System.EventArgs e)
        {
            // Ignores a late tick that arrives after the timer has been torn down.
            if (_timer == null)
                return;
            var context = _timer.Tag as StrategyContext;
            // The timer is torn down before firing, so each Execute fires at most once from its
            // tick.
            _timer.Enabled = false;
            _timer.Tick -= timer_Tick;
            _timer.Dispose();
            _timer = null;
            Fire(context);
        }
    }
}
