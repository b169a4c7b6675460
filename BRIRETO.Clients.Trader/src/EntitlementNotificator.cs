/*
 * Prompts a non-admin, futures-entitled user to choose real-time market data options for exchange
 * groups they can reach but hold no data feed entitlement for. Check builds an array indexed by
 * DataFeedEntitlementType, with a slot for CME and for each other group whose exchanges the client
 * knows. It then counts the client's entitlements per slot and keeps slots with a zero count whose
 * config flag is set. One confirmation lists those groups, runs the caller's callback if accepted,
 * and writes the dialog's ref value back to each listed group's flag.
 */
using System;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Values.Config;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Dialogs.Messages;
using GlobalConfig = BRIRETO.Clients.WinForms.Classes.Global.GlobalConfig;

namespace BRIRETO.Clients.Trader
{
    /// <summary>
    /// Only static members and private nested types, so the class is never instantiated.
    /// </summary>
    internal abstract class EntitlementNotificator
    {
        private static GlobalConfig GlobalConfig
        {
            get { return BRIRETO.Clients.WinForms.Classes.Global.Global.GlobalConfig; }
        }

        private static ITalriTia Client
        {
            get { return Global.Client; }
        }

        public static void Check(Action performCheck)
        {
            // Admins are never prompted, whatever their entitlements.
            if (Client.Connection.Aggregate.IsAdmin)
            {
                return;
            }

            if (!AssetClassConditions.IsFuturesEntitled())
            {
                return;
            }

            // Sizes the array one past the largest enum value so every defined type can be used as
            // an index; if the largest value were 4, maxType ends at 5.
            int maxType = 1;
            foreach (var type in Enum.GetValues(typeof(DataFeedEntitlementType)))
            {
                if ((int)type >= maxType)
                {
                    maxType = (int)type + 1;
                }
            }

            BaseEntitlement[] entitlements = new BaseEntitlement[maxType];
            // CME always gets a slot; the other groups only get one when at least one of their
            // exchange codes resolves on the client.
            entitlements[(int)DataFeedEntitlementType.CME] = new CME();

            if (Client.Exchanges.Get("EUR") != null)
            {
                entitlements[(int)DataFeedEntitlementType.Eurex] = new Eurex();
            }
            // Any one of these codes is enough; the break keeps a single ICE slot.
            var iceExchanges = new[] { "ICEEUC", "ICEEUF", "ICEEUS", "ICECA", "IPE", "ICEUSRP" };
            foreach (var exchange in iceExchanges)
            {
                if (Client.Exchanges.Get(exchange) != null)
                {
                    entitlements[(int)DataFeedEntitlementType.Ice] = new ICE();
                    break;
                }
            }

            var euronextExchanges = new[] { "EUREID", "EURCMD" };
            foreach (var exchange in euronextExchanges)
            {
                if (Client.Exchanges.Get(exchange) != null)
                {
                    entitlements[(int)DataFeedEntitlementType.Euronext] = new Euronext();
                    break;
                }
            }

            if (Client.Exchanges.Get("CFE") != null)
            {
                entitlements[(int)DataFeedEntitlementType.Cfe] = new CFE();
            }

            var clientEntitlements = Client.Exchanges.GetEntitlements();

            foreach (var entitlement in clientEntitlements)
            {
                // Types without a slot are skipped by the null check; the index stays in range
                // because the array covers every defined enum value.
                int id = (int)entitlement.Type;

                if (entitlements[id] != null)
                {
                    var currentEntitlement = entitlements[id];
                    currentEntitlement.EntitlementCount = currentEntitlement.EntitlementCount + 1;
                }
            }

            // With CME at count 0 and flag on, and Eurex at count 2, only CME is kept and the
            // prompt names "CME Group".
            var notifyEntitlements = entitlements.Where((entitlement) => entitlement != null)
                                                 .Where((entitlement) => entitlement.ShouldBeNotified())
                                                 .ToArray();
            if (notifyEntitlements.Length > 0)
            {
                string[] excngList = notifyEntitlements.Select((entitlement) => entitlement.Caption).ToArray();
                string caption = string.Format("Do you want to choose your real-time market data options for {0} exchange(s) now?", string.Join(", ", excngList));
                // Starts true and may be changed by the dialog through ref; it is written back to
                // every listed group whether or not the user accepts.
                bool notificationValue = true;

                if (MessageDialog.Confirm(OwnerStyle.LastFocused, ref notificationValue, caption, "Data Feed", true, true, false))
                {
                    performCheck();
                }

                // Clearing the value here stops these groups from being listed in later checks,
                // since ShouldBeNotified also needs the flag.
                foreach (var entitlement in notifyEntitlements)
                {
                    entitlement.NotificationFlag = notificationValue;
                }
            }
        }

        /// <summary>
        /// Pairs a per-check entitlement count with a caption and a config flag supplied by each
        /// group subclass.
        /// </summary>
        private abstract class BaseEntitlement
        {
            public int EntitlementCount { get; set; }

            public abstract string Caption { get; }

            public abstract bool NotificationFlag { get; set; }

            public bool ShouldBeNotified()
            {
                // A group is listed only when the client holds none of its entitlements and its
                // flag is still on.
                return EntitlementCount == 0 && NotificationFlag;
            }
        }

        /// <summary>
        /// Each subclass reads and writes its own GlobalConfig setting, so changing a flag affects
        /// only that group.
        /// </summary>
        private class CME : BaseEntitlement
        {
            public override string Caption
            {
                get { return "CME Group"; }
            }

            public override bool NotificationFlag
            {
                get { return GlobalConfig.ShowCMEDataFeedEntitlements; }
                set { GlobalConfig.ShowCMEDataFeedEntitlements = value; }
            }
        }

        private class Eurex : BaseEntitlement
        {
            public override string Caption
            {
                get { return "Eurex"; }
            }

            public override bool NotificationFlag
            {
                get { return GlobalConfig.ShowEurexDataFeedEntitlements; }
                set { GlobalConfig.ShowEurexDataFeedEntitlements = value; }
            }
        }

        private class ICE : BaseEntitlement
        {
            public override string Caption
            {
                get { return "ICE"; }
            }

            public override bool NotificationFlag
            {
                get { return GlobalConfig.ShowICEDataFeedEntitlements; }
                set { GlobalConfig.ShowICEDataFeedEntitlements = value; }
            }
        }

        private class Euronext : BaseEntitlement
        {
            public override string Caption
            {
                get { return "Euronext"; }
            }

            public override bool NotificationFlag
            {
                get { return GlobalConfig.ShowEuronextDataFeedEntitlements; }
                set { GlobalConfig.ShowEuronextDataFeedEntitlements = value; }
            }
        }

        private class CFE : BaseEntitlement
        {
            public override string Caption
            {
                get { return "CFE"; }
            }

            public override bool NotificationFlag
            {
                get { return GlobalConfig.ShowCFEDataFeedEntitlements; }
                set { GlobalConfig.ShowCFEDataFeedEntitlements = value; }
            }
        }
    }
}
