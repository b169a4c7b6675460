/*
 * Checks an item against a restraint; being contravariant, a restraint on a base type accepts
 * derived items.
 */
namespace BRIRETO.Domain.Common.Restraints
{
    public interface IRestraint<in T>
    {
        bool Validate(T item);
    }
}
