namespace BRIRETO.Filtering.Filters
{
    /// <summary>
    /// Logical operation constants
    /// </summary>
    public enum LogicalOperation
    {
        And,
        Or
    }
}
