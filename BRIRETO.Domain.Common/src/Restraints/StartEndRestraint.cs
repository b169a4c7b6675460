/*
 * Rejects a date-range load whose start lies after its end.
 */
namespace BRIRETO.Domain.Common.Restraints
{
	public class StartEndRestraint : PriceRestraint
	{
		public override string Key
		{
			get { return "StartEndRestraint"; }
		}

		public override bool Validate(IPriceRestraintContext item)
		{
			// Fails only for Load with Amount 0 and StartDate later than EndDate; equal dates
			// pass.
			return item.Subscribe != SubscribeType.Load || item.Amount != 0 || !(item.StartDate > item.EndDate);
		}
	}
}
