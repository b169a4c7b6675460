/*
 * Wraps an unexpected inner exception under the fixed message "Software error".
 */
using System;

namespace BRIRETO.Api.Exceptions
{
    public sealed class SoftwareErrorException : GFException
    {
        public SoftwareErrorException(Exception innerException) : base("Software error", innerException) { }
    }
}
