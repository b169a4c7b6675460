/*
 * Rejects a date-range load whose start is a day or more ahead of the current UTC time.
 */
using System;

namespace BRIRETO.Domain.Common.Restraints
{
	public class StartInFutureRestraint : PriceRestraint
	{
		public override string Key
		{
			get { return "StartInFuture"; }
		}

		public override bool Validate(IPriceRestraintContext item)
		{
			if (item.Subscribe == SubscribeType.Load && item.Amount == 0)
			{
			    // The comparison is strict, so a start exactly 24 hours past UtcNow fails; other
			    // requests pass below.
			    return item.StartDate < DateTime.UtcNow.AddDays(1);
			}

		    return true;
		}
	}
}
