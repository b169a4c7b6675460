// Shared with the Polygon relay ("T2") server: the action numbers LantaNo sends and the packet
// numbers ("p") and fields of the frames the relay sends back.
namespace SSPolygonCommon
{
    public class SSEnums
    {
        public enum Action
        {
            Undefined,
            Authorization,
            Subscribe,
            Unsubscribe
        }

        public enum PacketType
        {
            Undefined,
            Trade,
            EquityAggregateTick,
            PriceTick,
            Heartbeat
        }
    }
}

namespace SSPolygonCommon.Packets
{
    // One price frame: s symbol, l/b/a/o/h low, bid, ask, open, high, t last trade price,
    // y previous close, v volume, ts/bs/as trade, bid and ask sizes, c trade conditions,
    // tms time in epoch milliseconds.
    public class SSDataPacket
    {
        public string s { get; set; }
        public double? l { get; set; }
        public double? b { get; set; }
        public double? a { get; set; }
        public double? o { get; set; }
        public double? h { get; set; }
        public double? t { get; set; }
        public double? y { get; set; }
        public long? v { get; set; }
        public long? ts { get; set; }
        public long? bs { get; set; }
        public long? @as { get; set; }
        public int[] c { get; set; }
        public long? tms { get; set; }
    }

    // sn relay server name, ms market status.
    public class SSHeartbeatPacket
    {
        public string sn { get; set; }
        public string ms { get; set; }
    }
}
