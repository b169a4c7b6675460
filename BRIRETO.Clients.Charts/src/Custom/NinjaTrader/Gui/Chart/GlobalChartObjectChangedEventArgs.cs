/*
 * Event data for a change to a chart object on an instrument. The instrument, the object and the
 * kind of change are set once in the constructor and exposed read-only.
 */
using System;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Chart
{
    public class GlobalChartObjectChangedEventArgs : EventArgs
    {

        private readonly ChangedAction changedAction;
        private readonly ChartObject chartObject;
        private readonly Instrument instrument;

        public ChangedAction ChangedAction
        {
            get { return changedAction; }
        }

        public ChartObject ChartObject
        {
            get { return chartObject; }
        }

        public Instrument Instrument
        {
            get { return instrument; }
        }

        /// <summary>
        /// No argument is checked, so a null instrument or chart object is stored as given.
        /// </summary>
        public GlobalChartObjectChangedEventArgs(Instrument instrument, ChartObject chartObject, ChangedAction changedAction)
        {
            this.instrument = instrument;
            this.chartObject = chartObject;
            this.changedAction = changedAction;
        }
    }
}
