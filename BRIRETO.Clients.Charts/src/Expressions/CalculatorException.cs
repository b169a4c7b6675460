/*
 * Calculator error whose message is the reason, a newline, and then the expression text.
 */
using System;

namespace BRIRETO.Clients.Charts.Expressions
{
    public class CalculatorException : Exception
    {
        internal CalculatorException(string currentExpression, string message)
            : base(message + "\n" + currentExpression)
        {
        }
    }
}
