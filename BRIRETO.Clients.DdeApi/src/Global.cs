/*
 * Exposes the API client held by GFLocal, so getting or setting it here reads or replaces that one
 * shared value.
 */
using BRIRETO.Api;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.DdeApi
{
    public static class Global
    {
        public static ITalriTia Client {
            get {
                return GFLocal.Client;
            }
            set {
                GFLocal.Client = value;
            }
        }
    }
}
