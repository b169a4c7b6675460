/*
 * Keeps the one-column output of the inherited oscillator and recolors its bars in PostCalculate.
 * A bar gets the up color when its value rises and the base color otherwise. SquadColor replaces
 * either when volume rises while MFI falls. RedrawAll is forced to true.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Williams Wiseman Indicators", "WWI", "3rd party", AreaScale.Free, SourceScale = AreaScale.Stock)]
    public class Profitunity : AccelerationDecelerationOscillator
    {
        protected internal override DataSeries[] DefaultSubseries => new[]
        {
            new DataSeries(this, "WWI", new ChartStyle(SeriesChartType.Column, System.Drawing.Color.Red))
        };

        [Browsable(false)]
        protected internal override bool RedrawAll => true;

        private StoredColor _squadColor = System.Drawing.Color.Blue;

        #region Properties

        [XmlSerializable]
        [Category("Appearance")]
        [Description("Squad Color")]
        public StoredColor SquadColor
        {
            get => _squadColor;
            // Only bar colors depend on this, so a change raises OnStyleChanged rather than a data
            // change.
            set
            {
                if (_squadColor != value)
                {
                    _squadColor = value;
                    OnStyleChanged();
                }
            }
        }

        #endregion

        /// <summary>
        /// Column 0 minus column 1, divided by column 4, or 0 when column 4 is zero. For example,
        /// 105 and 100 with volume 50 give 0.1.
        /// </summary>
        public static double MFI(StockArray inputArray, int index)
        {
            var volume = inputArray[index, 4];
            if (volume == 0)
                return 0;
            return (inputArray[index, 0] - inputArray[index, 1]) / volume;
        }

        internal override void PostCalculate(RecalculateArg arg, int index)
        {
            // Bar 0 has no previous bar to compare with, so it is left as is.
            if (index <= 0)
                return;

            var stock = arg.Stock;
            stock.SetColor(index, arg.RArray[index, 0] > arg.RArray[index - 1, 0] ? UpColor : Color);

            // Without positive volume, the squad test is skipped and the up or base color stays.
            var currVolume = stock[index, 4];
            if (currVolume <= 0)
                return;

            var prevVolume = stock[index - 1, 4];
            // Example: volume 40 then 50, with MFI 0.2 then 0.1, gives this bar SquadColor.
            if (prevVolume < currVolume && MFI(arg.Stock, index - 1) > MFI(arg.Stock, index))
                stock.SetColor(index, SquadColor);
        }
    }
}
