/*
 * Returns the connection context for a server type, or None when there is none.
 */
using LanguageExt;

namespace BRIRETO.Api.Impl.Connection
{
    internal interface IGetConnectionContext
    {
        Option<Api.Connection.ConnectionContext> Get(Api.Connection.ServerType serverType);
    }
}
