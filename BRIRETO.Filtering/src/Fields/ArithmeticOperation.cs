namespace BRIRETO.Filtering.Fields
{
    /// <summary>
    /// Constant to arithmetic operation
    /// </summary>
    public enum ArithmeticOperation
    {
        Add,
        Sub,
        Mult,
        Div
    }
}
