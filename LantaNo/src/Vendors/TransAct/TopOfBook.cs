/*
 * Plain value struct for one top-of-book snapshot: time stamp, last trade, sizes, bid and ask, in
 * fixed-width unsigned fields.
 */
using LantaNo.Vendors;

namespace LantaNo.Vendors.TransAct
{
    public struct TopOfBook
    {
        public uint timeStamp;
        public uint lastPrice;
        public ushort lastSize;
        public ushort transactID;
        public ushort bidSize;
        public ushort askSize;
        public byte bidPrice;
        public byte askPrice;
    };
}
