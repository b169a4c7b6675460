/*
 * Base class for indicators driven by a window length. Window and SkipWindowFirstBars are
 * serialized settings that raise OnChanged when they change. Recalculate, which subclasses call
 * after filling their output, blanks the first Window bars when asked.
 */
using System.ComponentModel;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Classes;
using BoolOnOffConverter = BRIRETO.Clients.WinForms.Classes.BoolOnOffConverter;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    public abstract class PeriodicIndicator : Indicator
    {
        private int _window = 35;
        bool _skipWindowFirstBars;

        [Category("Periods"),
         Description("Processing window size or period of indicator")]
        [XmlSerializable]
        public virtual int Window
        {
            get { return _window; }
            set
            {
                // Zero, negative or unchanged values are ignored, so Window stays at least 1.
                if (Window != value && value > 0)
                {
                    _window = value;
                    OnChanged();
                }
            }
        }

        [Category("Periods"),
         Description("Skip 'Window' first bars")]
        [DisplayName("Skip 'Window' first bars"),
         XmlSerializable]
        [TypeConverter(typeof (BoolOnOffConverter))]
        public virtual bool SkipWindowFirstBars
        {
            get { return _skipWindowFirstBars; }
            set
            {
                if (SkipWindowFirstBars != value)
                {
                    _skipWindowFirstBars = value;
                    OnChanged();
                }
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            if (!SkipWindowFirstBars)
                return;
            
            for (int i = arg.Start; i < arg.End; i++)
            {
                // Only bars with an index below Window inside the range from Start to End are set
                // to NaN, in every subseries. For example, Window 10 and Start 5 blank bars 5 to
                // 9.
                if (i < Window)
                {
                    for (int j = 0; j < arg.RArray.SubseriesCount; j++)
                        arg.RArray[i, j] = double.NaN;
                }
            }
        }
    }
}
