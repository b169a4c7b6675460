/*
 * Replaces every balance value of TotalBalance with a plain public field, so a balance can be
 * built with chosen numbers and no account. The base is given a null config. Each override reads
 * only its own field, so these values never touch the config; Currency is not virtual and still
 * goes through it.
 */
using BRIRETO.Api.Balances;
using BRIRETO.Api.Currencies;
using System;

namespace BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit
{
    public class TestTotalBalance : TotalBalance
    {
        /// <summary>
        /// Writable directly or through the internal setters of the matching properties; all start
        /// at 0.
        /// </summary>
        public Double _RealizedPnL;
        public Double _OpenPnL;
        public Double _SettlePnL;
        public Double _NetLiquidatingValue;
        public Double _MaintenanceMargin;
        public Double _InitialMargin;
        public Double _NetLiq;
        public Double _Cash;
        public Double _TotalPL;
        public Double _TotalOvernightMargin;
        public Double _BeginDayNetLiq;
        public Double _DailyLossesPercent;
        public Double _DailyLosses;
        public Double _OptPnL;
        public Double _FutPnL;

        //
        // Methods
        public TestTotalBalance() : base(null)
        {
        }

        /// <summary>
        /// Each override pairs a getter on its field with an internal setter, replacing the base
        /// setter that throws.
        /// </summary>
        public override Double RealizedPnL
        {
            get { return _RealizedPnL; }
            internal set { _RealizedPnL = value; }
        }

        public override Double BeginDayNetLiq
        {
            get { return _BeginDayNetLiq; }
            internal set { _BeginDayNetLiq = value; }
        }

        /// <summary>
        /// The derived values are plain fields here too, so they do not follow the others. For
        /// example, setting _NetLiq to 9500 with _BeginDayNetLiq at 10000 leaves DailyLossesPercent
        /// and DailyLosses at 0 until they are set themselves.
        /// </summary>
        public override Double DailyLossesPercent
        {
            get { return _DailyLossesPercent; }
            internal set { _DailyLossesPercent = value; }
        }

        public override Double DailyLosses
        {
            get { return _DailyLosses; }
            internal set { _DailyLosses = value; }
        }

        public override Double OpenPnL
        {
            get { return _OpenPnL; }
            internal set { _OpenPnL = value; }
        }

        public override Double SettlePnL
        {
            get { return _SettlePnL; }
            internal set { _SettlePnL = value; }
        }

        public override Double NetLiquidatingValue
        {
            get { return _NetLiquidatingValue; }
            internal set { _NetLiquidatingValue = value; }
        }

        public override Double MaintenanceMargin
        {
            get { return _MaintenanceMargin; }
            internal set { _MaintenanceMargin = value; }
        }

        public override Double InitialMargin
        {
            get { return _InitialMargin; }
            internal set { _InitialMargin = value; }
        }

        public override Double Cash
        {
            get { return _Cash; }
            internal set { _Cash = value; }
        }

        public override Double NetLiq
        {
            get { return _NetLiq; }
            internal set { _NetLiq = value; }
        }

        /// <summary>
        /// Not computed from OpenPnL and RealizedPnL here; it returns whatever _TotalPL holds.
        /// </summary>
        public override Double TotalPL
        {
            get { return _TotalPL; }
            internal set { _TotalPL = value; }
        }

        /// <summary>
        /// Likewise independent of InitialMargin and NetLiq.
        /// </summary>
        public override Double TotalOvernightMargin
        {
            get { return _TotalOvernightMargin; }
            internal set { _TotalOvernightMargin = value; }
        }

        public override Double OptPnL
        {
            get { return _OptPnL; }
            internal set { _OptPnL = value; }
        }

        public override Double FutPnL
        {
            get { return _FutPnL; }
            internal set { _FutPnL = value; }
        }
    }
}
