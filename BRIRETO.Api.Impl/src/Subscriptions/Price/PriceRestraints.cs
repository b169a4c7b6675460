/*
 * Holds the restraints a subscribe request must satisfy: two built-in restraints plus typed
 * restraints created from PriceRestraintMsg messages, with their enums converted by
 * PriceRestraintTransforms.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Msgs.Price.Sent.Subscriptions;
using BRIRETO.Api.Msgs.Subscriptions;
using BRIRETO.Api.Values.Restraints;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.Domain.Common.Restraints;
using BRIRETO.Domain.Common.Structures;
using static BRIRETO.EnumerableTExtensions;

namespace BRIRETO.Api.Impl.Subscriptions.Price
{
    class PriceRestraints
    {
        readonly IList<PriceRestraint> _restraints;

        public PriceRestraints()
        {
            // StartEndRestraint and StartInFutureRestraint are present from construction, so
            // Validate always runs at least these two.
            _restraints = new List<PriceRestraint> { new StartEndRestraint(), new StartInFutureRestraint() };
        }

        public void Register(IEnumerable<PriceRestraintMsg> msgs)
        {
            // Each call appends, so registering the same messages twice keeps both copies.
            msgs.Select(CreateTypedPriceRestraint).ForEach(_restraints.Add);
        }

        public bool Validate(SubscribeMsg subscribeMsg)
        {
            // All stops at the first failing restraint, and the context is rebuilt for each
            // restraint it evaluates.
            return _restraints.All(restraint => restraint.Validate(ToPriceRestraintContext(subscribeMsg)));
        }

        PriceRestraint CreateTypedPriceRestraint(PriceRestraintMsg restraintMsg)
        {
            return new TypedPriceRestraint(restraintMsg.Type.ToPriceRestraints(), restraintMsg.ApplicableType.ToPriceRestraints(), restraintMsg.Value);
        }

        IPriceRestraintContext ToPriceRestraintContext(SubscribeMsg subscribeMsg)
        {
            return new PriceRestraintContext(subscribeMsg.Subscribe.ToPriceRestraints(),
                subscribeMsg.Type.ToPriceRestraints(), subscribeMsg.StartDate, subscribeMsg.EndDate,
                subscribeMsg.Amount, subscribeMsg.Interval);
        }
    }
}
