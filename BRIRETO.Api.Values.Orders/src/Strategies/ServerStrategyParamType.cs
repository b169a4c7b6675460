namespace BRIRETO.Api.Values.Strategies
{
    public enum ServerStrategyParamType
    {
        Object,
        Integer,
        Long,
        Double,
        Boolean,
        String,
        Enum,
        DateTime,
        ComposedStructure
    }
}
