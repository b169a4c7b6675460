/*
 * Signals that a type match found no case. The message names the unmatched type, for example
 * "Pattern has no match for type System.String".
 */
using System;

namespace BRIRETO.Api.Impl.Utils
{
    internal class NonExhaustivePatternException : Exception
    {
        public NonExhaustivePatternException(Type unmatchedType) : base($"Pattern has no match for type {unmatchedType.FullName}")
        {
            
        }
    }
}
