/*
 * Base action bound to one signal. It caches the signal's rule, exposes the accounts of the
 * signal's balance group and orders actions by signal ID; Execute does nothing unless overridden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.Liquidation.Data;

namespace BRIRETO.Domain.Liquidation.Actions
{
    public class SignalAction : IComparable<SignalAction>
    {
        public readonly IRule Rule;
        public readonly ISignal Signal;

        public SignalAction(ISignal signal)
        {
            Signal = signal;
            // A null signal leaves Rule null.
            Rule = Signal?.Rule;
        }

        protected virtual IEnumerable<IAccount> Accounts => Signal.BalanceGroup.Accounts;

        public int CompareTo(SignalAction other)
        {
            return Signal.ID.CompareTo(other.Signal.ID);
        }

        public virtual void Execute()
        {
        }

        public override string ToString() => Signal.ToString();

        protected List<IPosition> GetPositions()
        {
            var positions = Accounts.SelectMany(account => account.Positions).ToList();

            // Largest maintenance margin comes first, and ties put lower gain first; for example,
            // margins 5 and 5 with gains 2 and -1 put the -1 position first.
            positions.Sort((p1, p2) =>
            {
                var compare = -p1.MaintenanceMargin.CompareTo(p2.MaintenanceMargin);
                if (compare == 0)
                    compare = p1.Gain.CompareTo(p2.Gain);
                return compare;
            });

            return positions;
        }
    }
}
