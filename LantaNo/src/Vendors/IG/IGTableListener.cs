/*
 * Receives streaming table updates as a Lightstreamer IHandyTableListener and turns chart ticks
 * into feed packets. OnUpdate counts every update, stamps the time, and dispatches on the text
 * before the first colon of the item name. CHART items are parsed field by field into an
 * SSDataClass, with the epic and its mapped symbol, prices, sizes, a derived previous close and an
 * epoch. The result goes onto the shared feed queue as pipe-formatted text. The symbol dictionary
 * is the owner's own instance, so pairs added after construction are seen in later lookups.
 */
using System;
using System.Collections.Generic;
using Lightstreamer.DotNet.Client;
using GarvaNor;
using LantaNo.Vendors.IG;

namespace LantaNo.Vendors.IG
{
    public class IGTableListener : IHandyTableListener
    {
        /// <summary>
        /// Both are set in OnUpdate before any parsing, so they also count updates that are skipped
        /// or fail; the owner reports PacketCount in its status string.
        /// </summary>
        bool _hasHit = false;
        long _packetCount = 0;

        SSQueue _feedQueue = null;

        TimeZoneInfo _tziUTC = SSLibrary.FindTimeZone("UTC");
        TimeZoneInfo _tziGMT = SSLibrary.FindTimeZone("GMT Standard Time");
        DateTime _hitTime = DateTime.Now;

        /// <summary>
        /// Keys are epics and values are symbols, as filled by the owner's AddSymbolToList.
        /// </summary>
        Dictionary<string, string> _symbols;

        public IGTableListener(SSQueue AFeedQueue, Dictionary<string, string> ASymbols)
        {
            _symbols = ASymbols;
            _feedQueue = AFeedQueue;
        }

        public long PacketCount
        {
            get { return _packetCount; }
        }

        public bool HasHit
        {
            get { return _hasHit; }
        }

        public DateTime HitTime
        {
            get { return _hitTime; }
        }


        void IHandyTableListener.OnRawUpdatesLost(int itemPos, string itemName, int lostUpdates)
        {
        }

        void IHandyTableListener.OnSnapshotEnd(int itemPos, string itemName)
        {
        }

        void IHandyTableListener.OnUnsubscr(int itemPos, string itemName)
        {
        }

        void IHandyTableListener.OnUnsubscrAll()
        {
        }

        /// <summary>
        /// Returns the second colon-separated field, so "CHART:AB.CD:TICK" gives "AB.CD". A name
        /// without a colon throws IndexOutOfRangeException, which ProcessChartPacket catches and
        /// traces.
        /// </summary>
        private string GetEpic(string epic)
        {
            string result = string.Empty;
            string[] components = epic.Split(':');
            result = components[1];
            return result;
        }

        private DateTime GetGMTDateTime(string ALondonTime)
        {
            DateTime london = DateTime.ParseExact(ALondonTime, "HH:mm:ss", null);
            return TimeZoneInfo.ConvertTimeToUtc(london, _tziGMT);
        }

        /// <summary>
        /// Returns the text before the first colon, so "CHART:AB.CD:TICK" gives "CHART". With no
        /// colon, IndexOf gives -1 and Substring throws; OnUpdate calls this outside any try.
        /// </summary>
        private string ParseType(string AItem)
        {
            int offset = AItem.IndexOf(':');
            return AItem.Substring(0, offset);
        }

        private void ProcessMarketPacket(string itemName, IUpdateInfo update)
        {
            return;
        }

        private DateTime GetUTCTimeFromTicks(string AMilliseconds)
        {
            long unixTimeStampInTicks = Convert.ToInt64(AMilliseconds);
            System.DateTime dtDateTime = new DateTime(1970, 1, 1);
            return dtDateTime.AddMilliseconds(unixTimeStampInTicks);
        }

        /// <summary>
        /// Integer division drops the milliseconds, so "1700000000123" gives 1700000000.
        /// Non-numeric text makes Convert.ToInt64 throw, which the caller's catch handles.
        /// </summary>
        private long GetEpochFromTicks(string AMilliseconds)
        {
            long inputTicks = Convert.ToInt64(AMilliseconds);
            return inputTicks / 1000L;
        }

        private DateTime GetGMTTimeFromUTCTime(DateTime AUtcTime)
        {
            return TimeZoneInfo.ConvertTime(AUtcTime, _tziUTC, _tziGMT);
        }


        private double DoubleValue(string AValue)
        {
            return SSLibrary.StrToDouble(AValue, 0);
        }

        private int IntValue(string AValue)
        {
            return SSLibrary.StrToInt(AValue, 0);
        }

        /// <summary>
        /// Example: a last of 105.5 and a change of 2.5 give 103.0.
        /// </summary>
        private double GetPreviousClose(double ALast, double AChange)
        {
            double result = 0;

            try
            {
                result = ALast - AChange;
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Reads the value as seconds after 1970-01-01 UTC and converts it to the machine's local
        /// time zone.
        /// </summary>
        private DateTime LocalTime(long AUnixEpoch)
        {
            DateTime baseTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return baseTime.AddSeconds(AUnixEpoch).ToLocalTime();

        }

        /// <summary>
        /// TryGetValue sets result to null when the epic is unknown, which overwrites the empty
        /// initial value, so Symbol can be null.
        /// </summary>
        private string GetSymbol(string AEpic)
        {
            string result = string.Empty;

            _symbols.TryGetValue(AEpic, out result);

            return result;
        }

        private void ProcessChartPacket(string itemName, IUpdateInfo update)
        {
            // Updates with an empty or literal "null" UTM value are dropped here, before anything
            // is built or enqueued, although OnUpdate has already counted them.
            string ticks = update.GetNewValue("UTM");

            if (ticks == "")
                return;

            if (ticks == "null")
                return;

            try
            {
                SSDataClass data = new SSDataClass();
                string epic = GetEpic(itemName);
                string symbol = GetSymbol(epic);

                data.Feed = SSEnums.Vendors.IG.ToString();
                data.Type = SSEnums.DataPacketType.Feed.ToString();

                data.Epic = epic;
                data.Symbol = symbol;

                string BID = update.GetNewValue("BID");
                string OFR = update.GetNewValue("OFR");

                string HIGH = update.GetNewValue("DAY_HIGH");
                string LOW = update.GetNewValue("DAY_LOW");
                string LAST = update.GetNewValue("LTP");

                string QTY = update.GetNewValue("LTV");

                string VOL = update.GetNewValue("TTV");

                string OPEN = update.GetNewValue("DAY_OPEN_MID");
                string CHG = update.GetNewValue("DAY_NET_CHG_MID");

                // Each field is applied only when GetNewValue returns non-null; otherwise that
                // property of data is left unset.
                if (BID != null)
                {
                    data.Bid = DoubleValue(BID);
                }
                if (OFR != null)
                {
                    data.Ask = DoubleValue(OFR);
                }
                
                if (OPEN != null)
                {
                    data.Open = DoubleValue(OPEN);
                }

                if (HIGH != null)
                {
                    data.High = DoubleValue(HIGH);
                }

                if (LOW != null)
                {
                    data.Low = DoubleValue(LOW);
                }

                // When LTP is null, BID stands in for it. LAST is reassigned so that the close
                // calculation below still runs. Example: BID "100.2", LTP null and CHG "1.2" give
                // a Last of 100.2 and a Close of 99.0.
                if (LAST != null)
                {
                    data.Last = DoubleValue(LAST);
                }
                else
                {
                    if (BID != null)
                    {
                        LAST = BID;
                        data.Last = DoubleValue(LAST);
                    }
                }

                if (QTY != null)
                {
                    data.LastSize = IntValue(QTY);
                }

                if (VOL != null)
                {
                    data.Volume = IntValue(VOL);
                }

                if (CHG != null && LAST != null)
                {
                    // Uses data.Last as already parsed, whether it came from LTP or from BID.
                    data.Close = GetPreviousClose(data.Last, DoubleValue(CHG));
                }

                // UpdateTime is derived from the whole-second Epoch, so it carries no
                // milliseconds.
                data.Epoch = GetEpochFromTicks(ticks);
                data.UpdateTime = LocalTime(data.Epoch);

                _feedQueue.Enqueue(data.ToString(SSEnums.ToStringType.Pipe));
            }
            catch(Exception e)
            {
                string msg = e.Message;
                System.Diagnostics.Trace.TraceError("IGTableListener chart update failed for " + itemName + ": " + e);
            }
            
        }

        /// <summary>
        /// Item types other than CHART and MARKET are counted and stamped but produce no packet.
        /// </summary>
        void IHandyTableListener.OnUpdate(int itemPos, string itemName, IUpdateInfo update)
        {
            _hasHit = true;
            _hitTime = System.DateTime.Now;

            _packetCount++;

            String type = ParseType(itemName);


            if (type == "CHART")
            {
                ProcessChartPacket(itemName, update);
            }

            if (type == "MARKET")
            {
                ProcessMarketPacket(itemName, update);
            }
        }
    }
}
