/*
 * Holds the series of one chart area and does its own XML reading and writing. ReadXml rewrites
 * legacy chart-type names in the raw XML, then deserializes each child element through the
 * injected deserializer, attaches each result to the remembered area profile and skips elements
 * that fail. WriteXml writes the series in an order taken from ZOrders, using a cached serializer
 * with overrides for indicator subclasses and the shared serializer otherwise, and logs each
 * failure instead of rethrowing it. RestoreLinks sets the profile that ReadXml attaches and also
 * reattaches the current items.
 */
using BRIRETO.Clients.Charts.Profiles;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.Custom.Logs;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator;
using BRIRETO.WinForms.Storage;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    /// <summary>
    /// Represents a list of time series.
    /// </summary>
    public class TimeSeriesList : List<TimeSeriesBase>, IXmlSerializable
    {
        /// <summary>
        /// Taken from StaticAccess once per list, when the list is constructed.
        /// </summary>
        private readonly IXmlDeserializeTimeSeriesBase _xmlDeserializeTimeSeriesBase = StaticAccess.XmlDeserializeTimeSeriesBase;

        /// <summary>
        /// Shared by all lists and guarded by a lock. Serializers built with attribute overrides
        /// are cached here because the framework does not reuse the assemblies generated for that
        /// constructor.
        /// </summary>
        private static readonly Dictionary<System.Type, XmlSerializer> _indicatorSerializers = new Dictionary<System.Type, XmlSerializer>();

        AreaProfile _areaProfile;

        [XmlIgnore]
        public System.Collections.Generic.List<int> ZOrders { get; set; }
        
        public void RestoreLinks(AreaProfile areaProfile)
        {
            _areaProfile = areaProfile;
            foreach (TimeSeriesBase ts in this)
            {
                ts.AreaProfile = areaProfile;
            }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader _reader)
        {
            // The whole element is read into a string first, so the outer reader is already past
            // it while parsing continues on the rewritten copy.
            var reader = XmlReader.Create(new StringReader(
                _reader
                    .ReadOuterXml()   //это перевести старые трейтипы в новые, для совместимости со старым форматом файла
                    .Replace("<ChartType>FastLine</ChartType>", "<ChartType>Line</ChartType>")
                    .Replace("<ChartType>Stock</ChartType>", "<ChartType>OHLC</ChartType>")
                    .Replace("<ChartType>FastPoint</ChartType>", "<ChartType>Point</ChartType>")
                ));

            reader.Read();

            // The list is cleared even when the element turns out to be empty.
            Clear();

            var name = reader.Name;

            if (reader.IsEmptyElement) return;

            reader.Read();

            // Loops until the end tag of the root element read above, stepping over text,
            // whitespace and other non-element nodes.
            while (!reader.EOF && (reader.Name != name || reader.NodeType != XmlNodeType.EndElement))
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Read();
                }
                else
                {
                    try
                    {
                        // An empty Option adds nothing; a result is attached to the profile last
                        // given to RestoreLinks, which may be null.
                        _xmlDeserializeTimeSeriesBase.Deserialize(reader)
                                                     .IfSome(timeSeries =>
                                                            {
                                                                timeSeries.AreaProfile = _areaProfile;
                                                                Add(timeSeries);
                                                            });
                    }
                    catch
                    {
                        // Any failure skips the element and reading continues with the next
                        // series.
                        reader.Skip();
                    }
                }
            }

            if (reader.NodeType == XmlNodeType.EndElement)
            {
                reader.Read();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            var indicatorType = typeof(IndicatorBase);
            XmlAttributeOverrides overrides = null;

            for (int i = 0; i < Count; i++)
            {
                // Position i writes the item at ZOrders[i] when that index is valid, otherwise
                // item i. With three items and ZOrders {2, -1, 0}, the items are written as 2, 1,
                // 0; a repeated entry writes an item twice and leaves another out.
                var ts = this[ZOrders != null && i < ZOrders.Count && ZOrders[i] != -1 && ZOrders[i] < Count
                    ? ZOrders[i]
                    : i];

                try
                {
                    // Snapshots the sub-series z-orders so they are serialized with the series.
                    ts.UpdateZOrders();

                    var type = ts.GetType();
                    if (type.IsSubclassOf(indicatorType))
                    {
                        if (overrides == null)
                        {
                            // Built at most once per call, and only when an indicator subclass is
                            // present.
                            overrides = new NTSerializerOverrides().GetOverrides();
                        }
                        XmlSerializer serializer;
                        lock (_indicatorSerializers)
                        {
                            if (!_indicatorSerializers.TryGetValue(type, out serializer))
                            {
                                serializer = new XmlSerializer(type, overrides);
                                _indicatorSerializers[type] = serializer;
                            }
                        }
                        serializer.Serialize(writer, ts, NTSerializerOverrides.Namespaces);
                    }
                    else
                    {
                        var serializer = Serializer.Get(ts.GetType());
                        serializer.Serialize(writer, ts, Serializer.Namespaces);
                    }
                }
                catch (System.Exception e)
                {
                    // The inner exception is preferred because XmlSerializer wraps errors in an
                    // InvalidOperationException; the loop then moves on to the next series.
                    new LogWriter(StaticAccess.FileChartLogStorage, ts).Error($"Cannot save '{ts}' with the chart profile. Error: {(e.InnerException ?? e).Message}");
                }
            }
        }
    }
}
