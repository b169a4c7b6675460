/*
 * What an indicator prototype generates: a plain expression indicator, a bar-colouring or a
 * show-case (marker) condition, an imported indicator, or a strategy.
 */
namespace BRIRETO.Clients.Charts.Custom.Utils
{
    public enum CodeKind
    {
        Expression,
        ColoringExpression,
        ShowCaseExpression,
        Imported,
        Strategy
    }
}
