/*
 * Tells whether the user connected to a given server type is an admin.
 */
using BRIRETO.Api.Connection;

namespace BRIRETO.Api.Impl.Connection
{
    internal interface IIsAdmin
    {
        bool Get(ServerType serverType);
    }
}
