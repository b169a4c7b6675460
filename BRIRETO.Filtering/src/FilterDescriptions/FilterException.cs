/*
 * An Exception subclass that adds nothing beyond a message text.
 */
using System;

namespace BRIRETO.Filtering.FilterDescriptions
{
    public class FilterException : Exception
    {
        public FilterException(string text) : base(text)
        {
        }
    }
}
