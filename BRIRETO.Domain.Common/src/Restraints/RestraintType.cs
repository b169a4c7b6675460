/*
 * Lists the units a restraint can be expressed in.
 */
namespace BRIRETO.Domain.Common.Restraints
{
    public enum RestraintType
    {
        Days,
        Amount,
        BackprocessItems
    }
}
