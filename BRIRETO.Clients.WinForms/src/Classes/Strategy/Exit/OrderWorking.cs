/*
 * An order condition that fires when the named order becomes working; with orFinal it also fires
 * when the order reaches a final state. If the order is missing from the context, it fires at
 * once.
 */
using System.Windows.Forms;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.Domain.OrderStrategies.Values;

namespace BRIRETO.Clients.WinForms.Classes.Strategy.Exit
{
    public class OrderWorking : OrderCondition
    {
        private readonly bool _orFinal;

        public OrderWorking(string name, params StrategyAction[] actions)
            : this (false, name, actions)
        {
        }

        public OrderWorking(bool orFinal, string name, params StrategyAction[] actions)
            : base(name, actions)
        {
            _orFinal = orFinal;
        }

        public override void Execute(IStrategyContext context)
        {
            if (context[OrderName] == null)
            {
                Fire(context);
                return;                
            }
            base.Execute(context);
        }

        protected override bool OrderChanged(IStrategyContext context, IStrategyOrder order)
        {
            // With orFinal false, an order that reaches a final state without ever being working
            // returns false and never fires here.
            var valid = _orFinal && order.IsFinalState;
            if (!order.State.IsWorking() && !valid)
                return false;
            Fire(context);
            return true;
        }
    }
}
