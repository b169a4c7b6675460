/*
 * Refers to one y-value column of a DataSeries and reads its values counting back from the newest
 * point. The title adds the column name when the series has more than one y-value or its time
 * series has more than one sub-series. ToString returns the title, and Equals and GetHashCode
 * compare only it, so two references with the same title are equal even when they point at
 * different series objects.
 */
using System;
using BRIRETO.Clients.Charts.Converters;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Utils
{
    [System.ComponentModel.TypeConverter(typeof(SeriesReferenceConverter))]
    public class SeriesReference
    {
        private readonly int _yIndex;
        public readonly TimeSeriesBase TimeSeries;
        public readonly DataSeries DataSeries;

        public SeriesReference(DataSeries series, int yIndex)
        {
            TimeSeries = series.TimeSeries;
            DataSeries = series;
            _yIndex = yIndex;
        }

        public SeriesReference(DataSeries series)
            : this(series, 0)
        {
        }

        /// <summary>
        /// A negative index reads column 0, while Title and OldTitle check the raw value and leave
        /// the column name out.
        /// </summary>
        public int YIndex => _yIndex <= -1 ? 0 : _yIndex;

        public string Title
        {
            get
            {
                if (_yIndex > -1 && (DataSeries.CountY > 1 || TimeSeries.SubSeries.Count > 1))
                {
                    return DataSeries.YValueNames[YIndex] + ":" + TimeSeries.Title;
                }
                return TimeSeries.Title;
            }
        }

        internal string OldTitle
        {
            get
            {
                // Same rule as Title with the order reversed and a dot separator; for example,
                // column "High" of series "S" gives "S.High" instead of "High:S".
                if (_yIndex > -1 && (DataSeries.CountY > 1 || TimeSeries.SubSeries.Count > 1))
                {
                    var yname = DataSeries.YValueNames[YIndex];
                    return TimeSeries.Title + "." + yname;
                }
                return TimeSeries.Title;
            }
        }

        public override string ToString()
        {
            return Title;
        }

        /// <summary>
        /// backindex 0 is the newest point; with 10 points, backindex 2 reads point 7, and 10 or
        /// more gives NaN.
        /// </summary>
        public double this[int backindex]
        {
            get
            {
                if (backindex >= DataSeries.Count)
                    return double.NaN;
                return DataSeries[DataSeries.Count - backindex - 1][YIndex];
            }
        }

        /// <summary>
        /// Yields the newest value, so a reference can be used directly in arithmetic.
        /// </summary>
        public static implicit operator double(SeriesReference seriesRef)
        {
            return seriesRef[0];
        }

        public override bool Equals(object obj)
        {
            return (obj is SeriesReference && ToString() == obj.ToString());
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }
}
