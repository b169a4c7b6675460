/*
 * Base for price restraints: each one exposes a Key and a Validate check on a context.
 */
namespace BRIRETO.Domain.Common.Restraints
{
	public abstract class PriceRestraint : IPriceRestraint
	{
		public abstract string Key { get; }

		public abstract bool Validate(IPriceRestraintContext item);
	}
}
