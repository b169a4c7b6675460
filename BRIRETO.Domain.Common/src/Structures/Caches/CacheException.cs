/*
 * An exception whose message is built by string.Format from a format string and its arguments.
 */
using System;

namespace BRIRETO.Domain.Common.Structures.Caches
{
    public class CacheException : Exception
    {
        public CacheException(string fmt, params object[] prms) : base(string.Format(fmt, prms))
        {
        }
    }
}
