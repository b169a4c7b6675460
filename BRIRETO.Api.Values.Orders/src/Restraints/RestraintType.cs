namespace BRIRETO.Api.Values.Restraints
{
    public enum RestraintType
    {
        Days,
        Amount,
        BackprocessItems
    }
}
