/*
 * A base for exit strategies. Execute stores the position and runs a ClosePosition that cancels
 * the position's working orders and then fires the action from ExitAction. The name comes from
 * ExitStrategyAttribute, is empty when the attribute is absent, and is what ToString returns.
 */
using PositionWrapper = BRIRETO.Clients.WinForms.Classes.PositionWrappers.IPositionWrapper;
using BRIRETO.Domain.OrderStrategies;
using System.ComponentModel;
using System.Linq;

namespace BRIRETO.Clients.WinForms.Classes.Strategy.Exit
{
    /// <summary>
    /// Represents strategy-stop-action
    /// </summary>
    public abstract class SimpleExitStrategy
    {
        protected PositionWrapper Position;

        protected abstract StrategyAction ExitAction(PositionWrapper position, params StrategyAction[] resultActions);

        /// <summary>
        /// The comment is "Exit", or "Admin" when IsAdmin is overridden to return true; it is
        /// passed to ClosePosition.
        /// </summary>
        protected virtual string ExitComment { get { return GetExitComment(IsAdmin); } }
        protected virtual bool IsAdmin { get { return false; } }

        [Browsable(false)]
        public string Name
        {
            get
            {
                // Only attributes declared on the concrete type count, and the first one found is
                // used.
                return GetType().GetCustomAttributes(typeof(ExitStrategyAttribute), false)
                        .OfType<ExitStrategyAttribute>()
                        .HeadOrNone()
                        .Match(att => att.Name, () => "");
            }
        }

        public override string ToString()
        {
            return Name;
        }

        public virtual void Execute(StrategyContext rootContext, PositionWrapper position, params StrategyAction[] resultActions)
        {
            Position = position;
            // Cancelling always comes first here; the exit action is built up front and fires only
            // after ClosePosition clears the orders.
            new ClosePosition(position, false, ExitComment, ExitAction(position, resultActions)).Execute(rootContext);
        }

        public static string GetExitComment(bool isAdmin)
        {
            if (!isAdmin)
                return "Exit";
            return "Admin";
        }
    }
}
