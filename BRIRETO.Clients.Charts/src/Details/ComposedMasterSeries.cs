using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BRIRETO.Clients.Charts.Controls.Chart;

namespace BRIRETO.Clients.Charts.Details
{
  /// <summary>
  /// The master series allows to have multiple subseries with different time frames 
  /// which share the same area (automatically the x axis split disappears) 
  /// Each series will adapt its bar sizes to the time axis and draw itself with 
  /// several bars inside of one time cell (smaller). For example a 1 day DataSeries has to fill a 
  /// full bar of the master series but a 5 Minute series has to draw 12 times into a cell.
  /// </summary>
  class ComposedMasterSeries : IMasterSeries
  {
    readonly ChartControl _chartControl;
    public ComposedMasterSeries(ChartControl control)
    {
      _chartControl = control;
    }
    readonly List<StockDataSeries> _dataSerieses = new List<StockDataSeries>();
    readonly List<IndexPoint> _points = new List<IndexPoint>();


    /// <summary>
    /// Reinitialize all series, and merge them
    /// </summary>
    void Reinitialize()
    {
      foreach (StockDataSeries timeSerie in _dataSerieses)
      {
        //Fill the merged series' index...
        FillSeries(timeSerie, timeSerie.Count);
      }

      AlignIndices(Count, false);
      Cleanup();
    }


    public void Add(StockDataSeries ms)
    {
      _dataSerieses.Add(ms);
      ms.SeriesChanged += ms_SeriesChanged;

      //Fill the merged series' index...
      FillSeries(ms, ms.Count);
    }

 
    public void Remove(StockDataSeries ms)
    {
      _dataSerieses.Remove(ms);
      ms.SeriesChanged -= ms_SeriesChanged;
      Reinitialize();
    }

    /// <summary>
    /// Fills and synchronizes the index, always check if there is a missing timestamp in the other timeseries, 
    /// because the timeframes can differ (i.e. weekly and daily or stocks and foreign exchange). Recursion free,
    /// with some caching.
    /// </summary>
    /// <param name="masterSeries"></param>
    /// <param name="count"></param>
    /// <returns>Amount of intermediate points</returns>
    private int FillSeries(IMasterSeries masterSeries, int count)
    {
      //Check if there is something to do...
      if (masterSeries.Count == 0)
        return 0;

      int start = int.MaxValue;

      int j = -1;
      int fillCache = int.MinValue;
      var fillQueue = new List<IndexPoint>();
      for (int i = Math.Max(0, masterSeries.Count - count - 1); i < masterSeries.Count; i++)
      {
        var t = masterSeries.GetTimestamp(i);
        var cx = -1;
        if (j > -1)
        {
          var k = 0;
          for (; j < _points.Count && t >= _points[j].RawTimestamp && k < 10; j++, k++)
          {
            if (t == _points[j].RawTimestamp)
            {
              cx = j;
              j = cx;
              break;
            }
          }
          if (cx < 0)
          {
            if (k < 10)
            {
              cx = ~j;
            }
            else
              j = -1;
          }
        }

        if (j < 0)
        {
          j = BinarySearch(t);
          cx = j;
        }
        if (cx < 0)
        {
          cx = ~cx;
          j = cx + 1;
          var pnt = new IndexPoint(t, 0);
          if (fillCache == cx)
          {
            fillQueue.Add(pnt);
            j--;
          }
          else
          {
            if (fillQueue.Count > 0)
            {
              _points.InsertRange(fillCache, fillQueue);
              j += fillQueue.Count;
              cx += fillQueue.Count;

              fillQueue.Clear();
            }
            if (cx == _points.Count)
            {
              _points.Add(pnt);
              fillCache = int.MinValue;
            }
            else
            {
              fillQueue.Add(pnt);
              fillCache = cx;
              j--;
            }
          }
          start = Math.Min(start, cx);
        }
        else
        {
          if (fillQueue.Count > 0)
          {
            _points.InsertRange(fillCache, fillQueue);
            j += fillQueue.Count;

            fillQueue.Clear();
            fillCache = int.MinValue;
          }
          j = j + 1;
        }
      }
      if (fillCache != int.MinValue && fillQueue.Count > 0)
      {
        _points.InsertRange(fillCache, fillQueue);
      }
      for (int i = start; i < Count; i++)
      {
        _points[i].X = i;
      }
      if (start == int.MaxValue)
        return 0;
      return Math.Max(0, Count - start);
    }


    void ms_SeriesChanged(DataSeries series, Charts.Utils.DataChangedMode mode, int count)
    {
      if (mode == Charts.Utils.DataChangedMode.Insert)
      {
        Reinitialize();
        count = _points.Count;
      }
      else if (mode == Charts.Utils.DataChangedMode.UpdateLast)
        AlignIndices(1, false);
      else if (mode == Charts.Utils.DataChangedMode.AddTrail)
      {
        var ims = series as IMasterSeries;
        int filled = FillSeries(ims, count);
        if (ims.Count > 0)
        {
          int first = BinarySearch(ims.GetTimestamp(Math.Max(0, ims.Count - count)));
          if (first >= 0)
            filled = Math.Max(filled, Count - first);
        }
        count = filled;
        AlignIndices(count, false);
      }
      SeriesChanged?.Invoke(null, mode, count);
    }

    /// <summary>
    /// Aligns the indices of all timeseries to the master index 
    /// (add missing points into the timeseries) for fast 
    /// synchronized indexed access
    /// </summary>
    /// <param name="count"></param>
    /// <param name="replaceIndex"></param>
    void AlignIndices(int count, bool replaceIndex)
    {
      foreach (StockDataSeries ds in _dataSerieses)
      {
        ds.Align(this, _points.Count - count, count, replaceIndex);
      }
    }



    /// <summary>
    /// Remove points which are not in use
    /// </summary>
    void Cleanup()
    {
      List<int> toRemove = new List<int>();
      for (int i = 0; i < this._points.Count; i++)
      {
        bool found = false;
        foreach (DataSeries series in _dataSerieses)
        {
          if (series.Find(i, false) != null)
          {
            found = true;
            break;
          }
        }
        if (!found)
          toRemove.Add(i);
      }
      for (int i = toRemove.Count - 1; i >= 0; i--)
      {
        _points.RemoveAt(toRemove[i]);
      }


      //Shift positions
      for (int i = 0; i < _points.Count; i++)
      {
        _points[i].X = i;
      }
    }

    public event SeriesChangedDelegate SeriesChanged;

    /// <summary>
    /// Gets the virtual count of the master series
    /// </summary>
    /// <value>The count.</value>
    public int Count
    {
      get { return _points.Count; }
    }

    /// <summary>
    /// Gets the timestamp of the element at given index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns></returns>
    public DateTime GetTimestamp(int index)
    {
      return GetIndex(index)?.RawTimestamp ?? DateTime.MaxValue;
    }

    /// <summary>
    /// Gets the point at given index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns></returns>
    public IndexPoint GetIndex(int index)
    {
      if (index < 0 || index >= _points.Count)
        return null;
      return _points[index];
    }

    /// <summary>
    /// Return the point which is suitable for given DateTime.
    /// </summary>
    /// <param name="dateTime">The DateTime.</param>
    /// <param name="exact">Setting this parameter to false can return the near possibilities of the given time.</param>
    /// <returns>
    /// IndexPoint which represents the given timestamp.
    /// </returns>
    public IndexPoint GetIndex(DateTime dateTime, bool exact,bool openTime)
    {
      if (_points.Count == 0)
        return null;

      int index = dateTime == DateTime.MaxValue ? _points.Count - 1 : BinarySearch(dateTime);
      if (index < 0)
      {
        if (exact)
          return null;
        else
        {
          index = ~index;
          if (openTime && _chartControl.CurrentProfile.ShowOpenTimes)
            index--;
        }
      }
      else if (openTime && !_chartControl.CurrentProfile.ShowOpenTimes)
        index++;

      index = Math.Max(0, Math.Min(index, _points.Count - 1));
      return _points[index];
    }

    private int BinarySearch(DateTime value)
    {
      int index = 0;
      int length = _points.Count;

      int lowerBound = index;
      int upperBound = (index + length - 1);

      while (lowerBound <= upperBound)
      {
        int adjustedIndex = lowerBound + ((upperBound - lowerBound) >> 1);
        int comparison = _points[adjustedIndex].RawTimestamp.CompareTo(value);

        if (comparison == 0)
          return adjustedIndex;
        else if (comparison < 0)
          lowerBound = adjustedIndex + 1;
        else
          upperBound = adjustedIndex - 1;
      }

      return ~lowerBound;
    }

    public int LastVisible
    {
      get
      {
        int last = -1;
        foreach (StockDataSeries timeSerie in _dataSerieses)
          last = Math.Max(((IMasterSeries)timeSerie).LastVisible, last);
        return last;
      }
    }

    internal void WriteXml(XmlWriter xtw)
    {
      xtw.WriteStartElement("master_series");
      try
      {
        xtw.WriteAttributeString("Count", this.Count.ToString());
        xtw.WriteStartElement("inputs");
        foreach (StockDataSeries composedMasterSerie in _dataSerieses)
        {
          xtw.WriteStartElement("input");
          xtw.WriteAttributeString("ID", composedMasterSerie.TimeSeries.ID.ToString());
          xtw.WriteEndElement();
        }
        xtw.WriteEndElement();
        xtw.WriteStartElement("points");
        foreach (IndexPoint p in _points)
        {
          p.WriteXml(xtw);
        }
        xtw.WriteEndElement();
      }
      finally
      {
        xtw.WriteEndElement();
      }
    }

    internal DateTime GetLastTimestamp()
    {
      int last = LastVisible;
      if (last == -1)
        return DateTime.MaxValue;

      DateTime date = DateTime.MinValue;
      foreach(var serie in _dataSerieses)
      {
        if (serie.LastVisible != null && serie.LastVisible.X == last)
          if (date < serie.LastVisible.CloseTimestamp) date = serie.LastVisible.CloseTimestamp;
      }
      return date;
    }
  }
}
