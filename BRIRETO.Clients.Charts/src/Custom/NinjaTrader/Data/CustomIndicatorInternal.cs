/*
 * Exposes per-bar colors of a custom indicator's chart through an indexer keyed by bar index,
 * reading and writing the point styles of the indicator's Close series. Every color series
 * resolves its reference series on each access, so Count and the valid index range follow the
 * current Close length. An index outside that range reads as Color.Empty, and a write to it is
 * ignored. BarColorSeries works through the external coloring of a point, while
 * BarOutlineColorSeries works through the point's own Color.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Chart;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using Bitmap = System.Drawing.Bitmap;
using System.Runtime.CompilerServices;
using BRIRETO.Clients.Charts.Custom.EL;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data
{
	#region BoolSeries
		
	public class BoolSeries
	{
		#region Properties
		public int Count
		{
			get; private set;
		}

		public BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator.IndicatorBase Indicator
		{
			get; private set;
		}
		#endregion
	#endregion
    }
	
	public abstract class ColorSeries
    {
        private readonly BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator.IndicatorBase _indicator;

        /// <summary>
        /// The indicator passed to the constructor must be a CustomIndicatorInternal, or every
        /// access through RefSeries throws InvalidCastException.
        /// </summary>
        protected virtual BRIRETO.Clients.Charts.TimeSeries.Series RefSeries => ((CustomIndicatorInternal)_indicator).Close;

        public abstract Color this[int barsAgo] { get; set; }

        /// <summary>
        /// Nothing is stored, so Count changes as soon as Close gains or loses points.
        /// </summary>
        public int Count => RefSeries.Length;

        public ColorSeries(BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator.IndicatorBase indicator)
        {
            this._indicator = indicator;
        }

        public Color Get(int index) => this[index];

        /// <summary>
        /// Goes through the overridden indexer, so each subclass clears the style it owns; for
        /// BarColorSeries this writes ExternalColoring(Color.Empty, false) to every point.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < RefSeries.Length; ++i)
                this[i] = Color.Empty;
        }

        public void Set(int index, Color value) => this[index] = value;
    }
	
	#region Color serieses
	public class BarColorSeries : ColorSeries
    {
        public BarColorSeries(BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator.IndicatorBase indicator) : base(indicator)
        {
        }

        public override Color this[int barsAgo] {
            get
            {
                // The range check means that, with 10 points, index 10 or -1 returns Color.Empty
                // instead of throwing.
                if(barsAgo >= 0 && barsAgo < RefSeries.Length)
                    return RefSeries[barsAgo].PointStyles.Value.ExternalColor.Color;
                return Color.Empty;
            }
            set
            {
                // A whole new ExternalColoring replaces the old one, and its flag is true only for
                // a color that is not Color.Empty; because System.Drawing.Color equality also
                // compares how the color was made, Color.FromArgb(0, 0, 0, 0) still sets the flag
                // to true.
                if(barsAgo >= 0 && barsAgo < RefSeries.Length)
                    RefSeries[barsAgo].PointStyles.Value.ExternalColor = 
                        new BRIRETO.Clients.Charts.Details.ExternalColoring(value, value != Color.Empty);
            }
        }
    }

    public class BarOutlineColorSeries : ColorSeries
    {
        public BarOutlineColorSeries(BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator.IndicatorBase indicator) : base(indicator)
        {
        }

        public override Color this[int barsAgo] {
            get
            {
                if(barsAgo >= 0 && barsAgo < RefSeries.Length)
                    return RefSeries[barsAgo].PointStyles.Color;
                return Color.Empty;
            }
            set
            {
                // Unlike BarColorSeries, this writes Color.Empty as it is, with no separate flag.
                if(barsAgo >= 0 && barsAgo < RefSeries.Length)
                    RefSeries[barsAgo].PointStyles.Color = value;
            }
        }
    }
    #endregion
}
