/*
 * Holds the shared IGFAdminClient that EntitlementNotificator reads through Global.Client; it is
 * null until some code assigns it.
 */
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.IoC;
using BRIRETO.Clients.WinForms.Classes.Logging;
using BRIRETO.Clients.WinForms.Classes.Wizard;
using BRIRETO.Api.Internal;
using BRIRETO.WinForms.Dialogs;
using GlobalConfig = BRIRETO.Clients.WinForms.Classes.Global.GlobalConfig;

namespace BRIRETO.Clients.Trader
{
    internal static class Global
    {
        public static IGFAdminClient Client { get; set; }
    }
}
