/*
 * Chart control for an indicator that reads its colours from the indicator's chart profile on each
 * access and does not cache them. With no profile, BackColor reads as white and assignments are
 * dropped.
 */
using System.Drawing;
using System.Windows.Forms;
using IndicatorBase = BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator.IndicatorBase;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Chart
{
    public class ChartControl : UserControl
    {
        private readonly IndicatorBase _indicator;

        public override Color BackColor
        {
            get
            {
                return Profile != null
                    ? (Color)Profile.BackColor
                    : System.Drawing.Color.White;                 
            }
            set
            {
                if (Profile != null)
                    Profile.BackColor = value;
            }
        }

        internal ChartControl(IndicatorBase indicator)
        {
            _indicator = indicator;
        }

        /// <summary>
        /// The result does not depend on color. It is the profile's grid brush, or null when there
        /// is no profile or that brush is not a SolidBrush.
        /// </summary>
        public SolidBrush GetAxisBrush(Color color)
        {
            return Profile?.GridStyle.Brush as SolidBrush;
        }

        private BRIRETO.Clients.Charts.Profiles.ChartProfile Profile
        {
            get { return _indicator.Profile; }
        }
    }
}
