/*
 * Gives a data series typed access to its points as DP, casting on read and replacing the Points
 * collection on write. A batch append builds the new collection first, then raises one change
 * event only when the series was empty or its last visible point moved.
 */
using BRIRETO.Clients.Charts.Utils;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Clients.Charts.Details
{
    public class DataSeriesT<DP> : DataSeries
        where DP : DataPoint
    {
        protected DataSeriesT(BRIRETO.Clients.Charts.TimeSeries.TimeSeriesBase TimeSeries, string Name) : base(TimeSeries, Name)
        {
        }

        protected DataSeriesT(BRIRETO.Clients.Charts.TimeSeries.TimeSeriesBase TimeSeries, string Name, ChartStyle Style) : base(TimeSeries, Name, Style)
        {
        }

        protected internal override DataPoint CreateEmptyPoint(IndexPoint x, int localX)
        {
            throw new System.Exception("CreateEmptyPoint is not implemented");
        }

        public DP this[int index]
        {
            // The cast fails at runtime if a stored point is not a DP.
            get => (DP)Points[index];
            protected set => Points = Points.UpdateAt(index, value);
        }
        protected internal virtual void Add(DP dp, bool raise_event)
        {
            base.Add(dp, raise_event);
        }
        protected internal virtual void AddRange(IEnumerable<DP> dataPoints)
        {
            // Count, LastVisible and Points are captured before Points is replaced, because
            // afterwards they reflect the new data.
            var wasEmpty = Count == 0;
            var oldLast = LastVisible;
            var oldPoints = Points;
            var newPoints = Points.Append(dataPoints.Select(x => (DataPoint)x));
            // For example, 3 points plus 2 appended gives 2.
            var deltaCount = newPoints.Count - oldPoints.Count;
            Points = newPoints;
            // When the series was not empty and LastVisible is unchanged, no event is raised.
            if (wasEmpty)
                RaiseSeriesChanged(DataChangedMode.Insert, deltaCount);
            else if (oldLast != LastVisible)
                RaiseSeriesChanged(DataChangedMode.AddTrail, deltaCount);
        }
    }
}
