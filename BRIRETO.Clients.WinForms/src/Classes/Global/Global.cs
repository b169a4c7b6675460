/*
 * Holds application-wide static state for the WinForms client: the admin client, login
 * credentials, display colors, quantity presets and the shared GlobalConfig. Assigning Client
 * passes the same value to Hub, so Client must be set before code relies on Hub. On first access,
 * the static constructor registers GlobalConfig with Storage and starts a SIP listener, each in
 * its own try, so one failure neither blocks the other nor breaks type initialization.
 */
using System;
using System.Drawing;
using BRIRETO.Api.Internal;
using BRIRETO.Clients.WinForms.Classes.SIP;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Storage;

namespace BRIRETO.Clients.WinForms.Classes.Global
{
    public class Global : BRIRETO.WinForms.Classes.UIGlobal
    {
        public static int MaxDOMs = 5;
        public static bool TimeReleased = true;
        public static Color clLong = Color.FromArgb(144, 238, 144);
        public static Color clShort = Color.FromArgb(255, 128, 128);
        public static Color clFlat = Color.FromArgb(238, 238, 255);

        private static IGFAdminClient _client;

        /// <summary>The one client; setting it makes the Hub's hubs and lets price alerts follow its prices.</summary>
        public static IGFAdminClient Client
        {
            get => _client;
            set
            {
                _client = value;
                // Runs on every assignment, including a repeated or null one, so Hub setup is
                // redone with whatever value is assigned.
                Hub.Initialize(value);
            }
        }

        public static string LoggedUserName { get; set; } = string.Empty;
        public static string LoggedUserPassword { get; set; } = string.Empty;

        /// <summary>
        /// The default handler alerts the user and returns false; the public setter lets other code
        /// swap it once the page may be shown.
        /// </summary>
        public static Func<bool> ShowMarketDataPage { get; set; } = MarketDataPageLoginFirstAlert;

        private static LoginSettings _loginSettings;

        public static LabelingConfig Labeling
        {
            get { return BRIRETO.WinForms.Classes.UIGlobal.Labeling as LabelingConfig; }
            set { BRIRETO.WinForms.Classes.UIGlobal.Labeling = value; }
        }
        /// <summary>
        /// Cached after the first read; if Storage returns null, the next read asks Storage again.
        /// </summary>
        public static LoginSettings LoginSettings => _loginSettings ?? (_loginSettings = BRIRETO.WinForms.Classes.UIGlobal.Storage.Get<LoginSettings>());

        public static int[] QuantityPred = { 1, 2, 3, 4, 5, 10, 15, 20, 50, 100 };
        public static GlobalConfig GlobalConfig = new GlobalConfig();
        public static int DefaultQuantity = 0;
        public const string BaseCurrencyMoneyFormat = "$#,0.00";

        private static readonly SIPListener SIPListener = new SIPListener();

        public static bool MarketDataPageLoginFirstAlert()
        {
            MessageDialog.Alert(OwnerStyle.LastFocused, "Please login first");
            return false;
        }

        static Global()
        {
            string[] args = Environment.GetCommandLineArgs();

            try
            {
                // Static field initializers run before this body, so GlobalConfig is already
                // constructed here.
                Storage.Register(new XmlSerializableWrapper<GlobalConfig>(GlobalConfig));
            }
            catch { }

            try
            {
                SIPListener.Start();
            }
            catch { }
        }
    }

}
