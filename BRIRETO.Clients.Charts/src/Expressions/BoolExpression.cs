/*
 * Expression whose generated evaluate method must return a bool.
 */
namespace BRIRETO.Clients.Charts.Expressions
{
    public class BoolExpression : TypedExpression<bool> 
    {
    }
}
