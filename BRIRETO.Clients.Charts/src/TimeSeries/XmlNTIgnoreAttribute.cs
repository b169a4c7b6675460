using System;


namespace BRIRETO.Clients.Charts.TimeSeries
{
  /// <summary>
  /// Instruct the serializer to ignore the decorated property
  /// when serializing a NinjaTrader indicator.
  /// </summary>
  public class XmlNTIgnoreAttribute : Attribute
  {
  }
}
