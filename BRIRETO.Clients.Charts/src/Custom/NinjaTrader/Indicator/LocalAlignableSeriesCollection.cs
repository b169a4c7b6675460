using System.Collections.Generic;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator
{
    /// <summary>
    /// Collection of alignable DataSeries. When indicator that was not yet initialized has new data added 
    /// to any output series, all of its children alignable series are aligned with a master series so that 
    /// they have equal X values when calling them with an existing bar index (indicator.Plot0[index]). 
    /// </summary>
    internal class LocalAlignableSeriesCollection : List<DataSeries>
    {
        private readonly TimeSeries.Indicators.Indicator _indicator;

        public LocalAlignableSeriesCollection(TimeSeries.Indicators.Indicator indicator)
        {
            _indicator = indicator;
        }

        public new void Add(DataSeries dataSeries)
        {
            base.Add(dataSeries);
            IndicatorBase indicator = _indicator.CloneOrigin as IndicatorBase;
            if (indicator != null)
            {
                indicator.LocalAlignableSeries.Add(dataSeries);
                return;
            }
            if (_indicator.MasterSeries == null)
                return;
            dataSeries.LocalAlignExt(_indicator.MasterSeries.MainSeries);
        }

        public void Align(IndicatorBase indicatorBase)
        {
            DataSeries masterSeries;

            if (_indicator.MasterSeries != null)
            {
                masterSeries = _indicator.MasterSeries.MainSeries;
            }
            else if (_indicator.Source != null && _indicator.Source.Initialized)
            {
                masterSeries = _indicator.Source.MainSeries;
            }
            else
            {
                return;
            }

            foreach (DataSeries uiSeries in this)
                uiSeries.LocalAlignExt(masterSeries);
        }
    }
}
