/*
 * Holds one record as mutable public properties of string, int, double and long type, with no
 * behavior. The Newtonsoft.Json import fits filling it from JSON, where the default deserializer
 * matches keys to these property names.
 */
using Newtonsoft.Json;
using SSPolygonCommon;

namespace LantaNo.Vendors.Polygon
{
    public class AggregatesPerMinutePacket
    {
        public string ev { get; set; }
        public string sym { get; set; }
        public int v { get; set; }
        public int av { get; set; }
        public double op { get; set; }
        public double vw { get; set; }
        public double o { get; set; }
        public double c { get; set; }
        public double h { get; set; }
        public double l { get; set; }
        public double a { get; set; }
        public int z { get; set; }
        public long s { get; set; }
        public long e { get; set; }
    }
}
