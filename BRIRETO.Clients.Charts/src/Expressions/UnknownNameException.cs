/*
 * Calculator error for a name no solver resolves; the message is "Unknown name: " plus the name,
 * followed by the expression.
 */
namespace BRIRETO.Clients.Charts.Expressions
{
    public class UnknownNameException : CalculatorException
    {
	    internal UnknownNameException(string currentExpression, string name)
            : base(currentExpression, "Unknown name: " + name)
        { 
        }
    }
}
