/*
 * Flattens a time series' subseries into one list of Y value names in subseries order; two series
 * with one and two Y values give three names.
 */
using System.Collections.Generic;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    internal interface IGetSubseriesNames
    {
        IReadOnlyList<string> Get(TimeSeriesBase timeSeries);
    }

    class GetSubseriesNames : IGetSubseriesNames
    {
        public IReadOnlyList<string> Get(TimeSeriesBase timeSeries)
        {
            List<string> outputs = new List<string>();
            foreach (var dataSeries in timeSeries.SubSeries)
                for (int i = 0; i < dataSeries.CountY; i++)
                    outputs.Add(dataSeries.YValueNames[i]);
            return outputs;
        }
    }
}
