/*
 * Holds one account's daily loss limit settings and its start-of-day net liquidation snapshot. The
 * account is looked up by AccountKey on first use and cached until RefreshAccount runs.
 * SetCurrentDayData records at most one snapshot per calendar day, and only once IsBalanceValid
 * passes. TotalBalance then reads that snapshot as the day's starting value.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.Filtering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Text;
using BRIRETO.Api;
using BRIRETO.Api.Balances;
using static System.Environment;

namespace BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit
{
    [XmlSerializable]
    public class DailyLossConfig
    {
        /// <summary>
        /// Set in the static constructor, which runs before any instance initializer copies them;
        /// both start from DateTime.Today as of the type's first use.
        /// </summary>
        private static readonly SimpleTimeRange DefaultTimeInterval;
        private static readonly SimpleTimeRange DefaultDateInterval;

        private IAccount _account;

        public string AccountKey { get; set; } = string.Empty;
        public List<DailyLossRule> Rules { get; set; } = new List<DailyLossRule>();
        // Each config its own copy of the defaults: the dialog's Apply writes into these ranges.
        public SimpleTimeRange TimeInterval { get; set; } = new SimpleTimeRange(DefaultTimeInterval.Start, DefaultTimeInterval.End);
        public SimpleTimeRange DateInterval { get; set; } = new SimpleTimeRange(DefaultDateInterval.Start, DefaultDateInterval.End);

        internal StringBuilder LogBoard { get; } = new StringBuilder();

        /// <summary>
        /// Each construction registers a TotalBalanceView column provider for the filter controls
        /// and binds a TotalBalance to this config.
        /// </summary>
        public DailyLossConfig()
        {
            // !warn: Do not delete!
            // !warn: Register column provider for FilterControls.
            ColumnProviders.Register(new TotalBalanceView());
            TotalBalance = new TotalBalance(this);
        }

        public DailyLossConfig(string account) :
            this()
        {
            AccountKey = account;
        }

        private ITalriTia Client => Global.Client;

        [System.ComponentModel.DefaultValue(false)]
        public bool IsMonitoring { get; set; }

        /// <summary>
        /// Date of the last snapshot, which SetCurrentDayData compares with DateTime.Today.
        /// </summary>
        public DateTime CurrentNetLiqDay { get; set; }
        [System.ComponentModel.DefaultValue(0)]
        public double CurrentDayNetLiq { get; set; }
        /// <summary>
        /// The initializer matches the DefaultValue attribute, so a new config starts out always
        /// active.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool IsAlwaysActive { get; set; } = true;
        [System.ComponentModel.DefaultValue(false)]
        public bool UseDateInterval { get; set; }
        [System.ComponentModel.DefaultValue(false)]
        public bool UseTimeInterval { get; set; }

        internal TotalBalance TotalBalance { get; }

        /// <summary>
        /// Account is checked first because IsBalanceValid dereferences it. If the balance is not
        /// valid, the date stays old and later calls retry. After a snapshot, calls do nothing
        /// until the date changes.
        /// </summary>
        internal void SetCurrentDayData()
        {
            if (Account != null && CurrentNetLiqDay != DateTime.Today &&
                IsBalanceValid())
            {
                CurrentNetLiqDay = DateTime.Today;
                var choiceBalance = Account.TotalBalance;
                CurrentDayNetLiq = choiceBalance.NetLiq;
            }
        }

        internal IAccount Account => _account ?? (_account = Client.Accounts.Get(AccountKey));

        /// <summary>
        /// True only when no position with non-zero net volume lacks a current price, and the
        /// positions' settle PnL sums exactly to the account's settle PnL.
        /// </summary>
        internal Boolean IsBalanceValid()
        {
            var positionsAreOk = Account.AvgPositions.Values
                .Any(pos => pos.Net.Volume != 0 && pos.Contract.CurrentPrice == null) == false;
            var pnlIsOk = Account.AvgPositions.Values
                    .Sum(pos => pos.SettlePnL) ==
                Account.TotalBalance.SettlePnL;

            return pnlIsOk && positionsAreOk;
        }

        internal void Log(string message)
        {
            // Inserting at index 0 keeps the newest line first.
            LogBoard.Insert(0, DateTime.Now.ToLongTimeString() + ": " + message + Environment.NewLine);
        }

        internal void RefreshAccount()
        {
            _account = Client.Accounts.Get(AccountKey);
        }

        static DailyLossConfig()
        {
            // Today from midnight to one millisecond before the next midnight; the date range runs
            // from today to the same date a year later.
            DefaultTimeInterval = new SimpleTimeRange(DateTime.Today, DateTime.Today.AddDays(1).AddMilliseconds(-1));
            DefaultDateInterval = new SimpleTimeRange(DateTime.Today, DateTime.Today.AddYears(1));
        }
    }
}
