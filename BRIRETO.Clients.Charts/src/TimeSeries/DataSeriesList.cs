/*
 * A list of DataSeries with a lookup by name and a helper that clones every series in bulk.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Clients.Charts.Details;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    public class DataSeriesList : List<DataSeries>
    {
        public DataSeries this[string Name]
        {
            get
            {
                // Matches either the exact name or the name with its spaces removed, so "Upper
                // Band" is found by "UpperBand". List.Find returns null when nothing matches.
                return Find(ES => ES.Name == Name || ES.Name.Replace(" ", "") == Name);
            }
        }

        public DataSeriesList RecalcClone(TimeSeriesBase timeSeries)
        {
            DataSeriesList newDataSeriesList = new DataSeriesList();
            newDataSeriesList.AddRange(this.Select(series=>series.RecalcClone(timeSeries)));
            return newDataSeriesList;
        }
    }
}
