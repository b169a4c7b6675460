/*
 * An exception type whose message is formatted from a pattern and values.
 */
using System;

namespace BRIRETO.Clients.DdeApi
{
class DDEException : Exception
{
    /// <summary>
    /// A placeholder index beyond the supplied values makes string.Format throw FormatException.
    /// </summary>
    public DDEException(string format, params object[] objs) : base(string.Format(format, objs)) { }
}
}
