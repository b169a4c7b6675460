/*
 * Exception whose message is the format string as given when no arguments are passed, otherwise
 * the formatted text.
 */
using System;

namespace BRIRETO.Domain.FuturesPairer
{
    internal class OecxException : Exception
    {
        public OecxException(string fmt, params object[] args)
            : base(args.Length == 0 ? fmt : string.Format(fmt, args))
        {
        }
    }
}
