/*
 * Implements IGetClient by returning the application-wide client held in Global.Global.Client.
 */
using BRIRETO.Api.Internal;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.WinForms.Classes
{
    public class GetClient : IGetClient
    {
        public IGFAdminClient Get()
        {
            return Global.Global.Client;
        }
    }
}
