/*
 * Signals that login has finished; it carries no data beyond its base class.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Connection
{
    public sealed class LoginCompleteEventArgs : GFApiEventArgs
    {
    }
}
