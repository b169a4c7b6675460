/*
 * Mutable quote record with no behavior. The property @as carries the verbatim prefix because as
 * is a C# keyword, and the list i stays null until a caller or deserializer assigns it.
 */
using GarvaNor;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace LantaNo.Vendors.Polygon
{
    public class QuotePacket
    {
        public string ev { get; set; }
        public string sym { get; set; }
        public int bx { get; set; }
        public double bp { get; set; }
        public int bs { get; set; }
        public int ax { get; set; }
        public double ap { get; set; }
        public int @as { get; set; }
        public int c { get; set; }
        public List<int> i { get; set; }
        public long t { get; set; }
        public int q { get; set; }
        public int z { get; set; }
    }
}
