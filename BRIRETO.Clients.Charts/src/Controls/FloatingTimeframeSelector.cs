/*
 * Builds a minute count from digits typed one at a time, shows it with a localized plural unit,
 * and hands it out as a Timeframe. Update shows the control and appends a digit. GetTimeframe
 * returns the result, resets the count and hides the control. OnLoad docks it at the top, hidden
 * until the first digit arrives.
 */
using System;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Controls
{
    public partial class FloatingTimeframeSelector : UserControl
    {
        private readonly LocalizedPluralFormatter _lpf = new LocalizedPluralFormatter();

        private readonly int _Maximum =
            (int) TimeframeConstraints.GetMax(BarUnit.Minutes, 1440);

        private int _Timeframe;

        public FloatingTimeframeSelector()
        {
            InitializeComponent();
        }

        public void Update(int digit)
        {
            this.Show();
            this.BringToFront();

            // Shifts the value one decimal place and adds the digit: typing 1 then 5 gives
            // 0*10+1=1, then 1*10+5=15.
            this._Timeframe = this._Timeframe * 10 + digit;

            if (this._Timeframe > this._Maximum)
                this._Timeframe = this._Maximum;

            this.lblTimeframeValue.Text = string.Format(this._lpf, "{0} {0:minute}", this._Timeframe);
        }

        public Timeframe GetTimeframe()
        {
            // A count of zero or less gives a default Timeframe.
            var retVal = this._Timeframe <= 0
                ? new Timeframe()
                : new Timeframe(BarUnit.Minutes, this._Timeframe);

            // Resetting here makes the next digit start a new number.
            this._Timeframe = 0;
            this.Hide();

            return retVal;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.Dock = DockStyle.Top;
            this.BringToFront();
            this.Hide();
        }
    }
}
