namespace BRIRETO.Domain.Common.Restraints
{
	public interface IPriceRestraint : IRestraint<IPriceRestraintContext>
	{
		string Key { get; }
	}
}
