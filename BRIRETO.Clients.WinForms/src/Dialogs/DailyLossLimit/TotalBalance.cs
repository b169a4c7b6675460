/*
 * Exposes an account's balance figures for daily loss rules, read live through the owning config
 * on every access. Most values come straight from the account's TotalBalance. BeginDayNetLiq comes
 * from the config's daily snapshot, and the loss, total PnL and margin ratio values are computed
 * from the others. Every setter throws; they exist only so TestTotalBalance can override them.
 */
using BRIRETO.Api.Balances;
using BRIRETO.Api.Currencies;
using System;

namespace BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit
{
    public class TotalBalance
    {
        private readonly DailyLossConfig _config;

        public TotalBalance(DailyLossConfig config)
        {
            _config = config;
        }

        /// <summary>
        /// Resolves the config's Account on each read, so values reflect the current balance; the
        /// config's Account must be non-null.
        /// </summary>
        private IBalance Balance => _config.Account.TotalBalance;
        public ICurrency Currency => Balance.Currency;

        //
        // With setters for TestTotalBalance, do not remove!

        public virtual Double RealizedPnL
        {
            get { return Balance.RealizedPnL; }
            // ReSharper disable once ValueParameterNotUsed
            internal set { throw new Exception("Not supported"); }
        }

        public virtual Double BeginDayNetLiq
        {
            // The snapshot taken by SetCurrentDayData; it is 0 until one is taken, and
            // DailyLossesPercent is then 0.
            get { return _config.CurrentDayNetLiq; }
            // ReSharper disable once ValueParameterNotUsed
            internal set { throw new Exception("Not supported"); }
        }

        public virtual Double DailyLossesPercent
        {
            // Percent of the start-of-day value lost. A start of 10000 and a current 9500 gives (1
            // - 0.95) * 100 = 5; a gain such as 10200 gives -2, which is clamped to 0.
            get { return BeginDayNetLiq == 0 ? 0 : Math.Max(0, (1 - NetLiq / (BeginDayNetLiq)) * 100); }
            // ReSharper disable once ValueParameterNotUsed
            internal set { throw new Exception("Not supported"); }
        }

        public virtual Double DailyLosses
        {
            // The same loss in money: 10000 - 9500 = 500, and a gain is clamped to 0.
            get { return Math.Max(0, BeginDayNetLiq - NetLiq); }
            // ReSharper disable once ValueParameterNotUsed
            internal set { throw new Exception("Not supported"); }
        }

        public virtual Double OpenPnL
        {
            get { return Balance.OpenPnL; }
            // ReSharper disable once ValueParameterNotUsed
            internal set { throw new Exception("Not supported"); }
        }

        public virtual Double SettlePnL
        {
            get { return Balance.SettlePnL; }
            // ReSharper disable once ValueParameterNotUsed
            internal set { throw new Exception("Not supported"); }
        }

        public virtual Double NetLiquidatingValue
        {
            get { return Balance.NetLiquidatingValue; }
            // ReSharper disable once ValueParameterNotUsed
            internal set { throw new Exception("Not supported"); }
        }

        public virtual Double MaintenanceMargin
        {
            get { return Balance.MaintenanceMargin; }
            // ReSharper disable once ValueParameterNotUsed
            internal set { throw new Exception("Not supported"); }
        }

        public virtual Double InitialMargin
        {
            get { return Balance.InitialMargin; }
            // ReSharper disable once ValueParameterNotUsed
            internal set { throw new Exception("Not supported"); }
        }

        public virtual Double Cash
        {
            get { return Balance.Cash; }
            // ReSharper disable once ValueParameterNotUsed
            internal set { throw new Exception("Not supported"); }
        }

        public virtual Double NetLiq
        {
            get { return Balance.NetLiq; }
            // ReSharper disable once ValueParameterNotUsed
            internal set { throw new Exception("Not supported"); }
        }

        public virtual Double TotalPL
        {
            // Built from the virtual getters, so a subclass that overrides OpenPnL or RealizedPnL
            // changes this sum too, unless it also overrides TotalPL.
            get { return OpenPnL + RealizedPnL; }
            // ReSharper disable once ValueParameterNotUsed
            internal set { throw new Exception("Not supported"); }
        }

        public virtual Double TotalOvernightMargin
        {
            // Initial margin as a percent of net liquidation value: 2000 against 10000 gives 20.
            // It is 0 when NetLiq is 0, which avoids division by zero.
            get { return NetLiq == 0 ? 0 : 100 * InitialMargin / NetLiq; }
            // ReSharper disable once ValueParameterNotUsed
            internal set { throw new Exception("Not supported"); }
        }

        public virtual Double OptPnL
        {
            get { return Balance.OptPnL; }
            // ReSharper disable once ValueParameterNotUsed
            internal set { throw new Exception("Not supported"); }
        }

        public virtual Double FutPnL
        {
            get { return Balance.FutPnL; }
            // ReSharper disable once ValueParameterNotUsed
            internal set { throw new Exception("Not supported"); }
        }
    }
}
