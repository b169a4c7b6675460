using System;
using System.Xml;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Details
{
  /// <summary>
  /// Represents a single value of X axis of the StockChart
  /// This is the base data unit of the whole thing
  /// </summary>
  public class IndexPoint
  {
    public DateTime Timestamp
    {
      get
      {
        if (_timestamp == DateTime.MaxValue)
          return DateTime.Now;
        return _timestamp;
      }
    }

    public DateTime RawTimestamp
    {
      get { return _timestamp; }
    }

    public int X { get;  internal set; }

    public IndexPoint(DateTime timestamp, int x)
    {
      _timestamp = timestamp;
      X = x;
    }
    
    readonly DateTime _timestamp; //Should never change after creation

    public static implicit operator int(IndexPoint pnt)
    {
      return pnt.X;
    }

    internal bool Inside(int fromIndex, int toIndex )
    {
      return fromIndex <= X && X <= toIndex;
    }

    internal void  WriteXml( XmlWriter xtw)
    {
      xtw.WriteStartElement("indx_pnt");
      try
      {
        xtw.WriteAttributeString("X", X.ToString());
        xtw.WriteAttributeString("Timestamp", RawTimestamp.ToString("s"));
      }
      finally
      {
        xtw.WriteEndElement();
      }
    }
  }
}
