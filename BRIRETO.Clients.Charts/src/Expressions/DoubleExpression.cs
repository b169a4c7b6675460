/*
 * Expression whose generated evaluate method must return a double.
 */
namespace BRIRETO.Clients.Charts.Expressions
{
    public class DoubleExpression : TypedExpression<double>
    {
    }
}
