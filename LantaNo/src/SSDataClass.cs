/*
 * Holds one quote snapshot for a symbol and renders it either as separator-delimited key=value
 * text or as JSON. Unset values have markers: prices start as NaN, sizes and Epoch as -1, and
 * times as DateTime.MinValue. The text renderer uses these markers to leave unset values out.
 * Update takes one field value at a time, chosen by enum. ToString(ToStringType) chooses between
 * the pipe, CRLF and JSON forms. Exceptions in Update and in the text renderer are logged and
 * counted in Errors rather than thrown.
 */
using System;
using System.Linq;
using System.Text;
using System.Reflection;
using LantaNo.Classes;

namespace LantaNo
{
    class SSDataClass
    {
        /// <summary>
        /// Counts exceptions caught by Update and ToString(string), adding one per caught failure;
        /// only this class can change it.
        /// </summary>
        public int Errors { get; private set; }
        public string Feed { get; set; }
        public string Type { get; set; }
        public string Symbol { get; set; }
        public string Epic { get; set; }
        public string Caller { get; set; }
        public string Description { get; set; }
        public DateTime Time { get; set; }
        /// <summary>
        /// NaN marks a price as not yet received; ToString(string) tests for it with
        /// CompareTo(Double.NaN), which returns 0 only when the value is itself NaN.
        /// </summary>
        public double Low { get; set; } = Double.NaN;
        public double Bid { get; set; } = Double.NaN;
        public double Ask { get; set; } = Double.NaN;
        public double Last { get; set; } = Double.NaN;
        public double Open { get; set; } = Double.NaN;
        public double High { get; set; } = Double.NaN;
        public double Close { get; set; } = Double.NaN;
        public double NetChange { get; set; } = Double.NaN;
        public double PrevClose { get; set; } = Double.NaN;
        public double OpenInterest { get; set; } = Double.NaN;
        /// <summary>
        /// -1 marks a size as unset, and ToString(string) prints sizes only when greater than zero,
        /// so a real size of 0 is left out too.
        /// </summary>
        public long BidSize { get; set; } = -1;
        public long AskSize { get; set; } = -1;
        public long LastSize { get; set; } = -1;
        public long Volume { get; set; } = -1;
        public long TickCount { get; set; } = 0;
        public DateTime UpdateTime { get; set; } = DateTime.MinValue;
        public long Epoch { get; set; } = -1;
        public bool Recap { get; set; } = false;
        public bool Delayed { get; set; } = false;

        public double PERatio { get; set; } = Double.NaN;
        public double DividendAmount { get; set; } = Double.NaN;
        public double DividendYield { get; set; } = Double.NaN;
        public string DividendDate { get; set; } = string.Empty;
        public SSEnums.SubscriptionType SubscriptionType { get; set; } = SSEnums.SubscriptionType.Undefined;

        public string Message { get; set; } = null;

        public string UpdateType { get; set; } = "Unknown";

        public string TradeConditions { get; set; } = string.Empty;

        /// <summary>
        /// Net change kept apart from NetChange; it is printed under the key Net only once its
        /// Updated flag is set, and as a private field it is not part of the JSON form.
        /// </summary>
        SSPriceClass Change;
   
        public SSDataClass()
        {
            Recap = false;
            // Change must exist before Update or ToString(string) runs, because both use it
            // without a null check.
            Change = new SSPriceClass();

            UpdateTime = DateTime.MinValue;
        }

        public void Update(SSEnums.PriceFields AField, object AValue)
        {
            try
            {
                switch (AField)
                {
                    case SSEnums.PriceFields.Feed: break;
                    case SSEnums.PriceFields.Type: break;
                    case SSEnums.PriceFields.Symbol: break;
                    case SSEnums.PriceFields.Description: break;
                    case SSEnums.PriceFields.Low: break;
                    case SSEnums.PriceFields.Bid: break;
                    case SSEnums.PriceFields.Ask: break;
                    case SSEnums.PriceFields.Last: break;
                    case SSEnums.PriceFields.Open: break;
                    case SSEnums.PriceFields.High: break;
                    case SSEnums.PriceFields.Close: break;
                    case SSEnums.PriceFields.Change: { Change.Update(Convert.ToDouble(AValue)); } break;
                    case SSEnums.PriceFields.PrevClose: break;
                    case SSEnums.PriceFields.BidSize: break;
                    case SSEnums.PriceFields.AskSize: break;
                    case SSEnums.PriceFields.LastSize: break;
                    case SSEnums.PriceFields.Volume: break;
                    case SSEnums.PriceFields.UpdateTime: break;
                    case SSEnums.PriceFields.Epoch: break;
                    case SSEnums.PriceFields.Delayed: break;
                    case SSEnums.PriceFields.Recap: break;

                    case SSEnums.PriceFields.PERatio: break;
                    case SSEnums.PriceFields.DividendAmount: break;
                    case SSEnums.PriceFields.DividendYield: break;
                    case SSEnums.PriceFields.DividendDate: break;
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
                Errors++;
            }
        }
        /// <summary>
        /// Builds key=value pairs in a fixed order, each followed by ASeparator, so the text ends
        /// with a separator. Take all defaults, "|" as separator, and Change not yet updated. The
        /// result is
        /// Feed=|Symbol=|Type=|Recap=False|Delayed=False|UpdateType=Unknown|SubscriptionType=Undefined|TickCount=0|
        /// because null strings concatenate as empty.
        /// </summary>
        public string ToString(string ASeparator)
        {
            string SEP = ASeparator;
            StringBuilder S = new StringBuilder();

            // These four keys are written before the try block, so they stay in the partial text
            // returned if a later step throws.
            S.Append("Feed=" + Feed + SEP);
            S.Append("Symbol=" + Symbol + SEP);
            S.Append("Type=" + Type + SEP);
            S.Append(string.Format("Recap={0}{1}", Recap, SEP));

            try
            {
                if (Description != null) { S.Append("Desc=" + Description + SEP); }
                if (Last.CompareTo(Double.NaN) == 0) { Last = double.NaN; }

                // Any non-NaN value compared to NaN gives 1, so != 0 keeps real numbers, zero and
                // negatives included, and drops unset ones.
                if (Low.CompareTo(Double.NaN) != 0) S.Append(string.Format("Low={0}{1}", Low, SEP));
                if (Bid.CompareTo(Double.NaN) != 0) S.Append(string.Format("Bid={0}{1}", Bid, SEP));
                if (Ask.CompareTo(Double.NaN) != 0) S.Append(string.Format("Ask={0}{1}", Ask, SEP));
                if (Last.CompareTo(Double.NaN) != 0) S.Append(string.Format("Last={0}{1}", Last, SEP));
                if (Open.CompareTo(Double.NaN) != 0) S.Append(string.Format("Open={0}{1}", Open, SEP));
                if (High.CompareTo(Double.NaN) != 0) S.Append(string.Format("High={0}{1}", High, SEP));
                if (Close.CompareTo(Double.NaN) != 0) S.Append(string.Format("Close={0}{1}", Close, SEP));
                // NetChange is written under the key Change, while the Change field appears below
                // under the key Net.
                if (NetChange.CompareTo(Double.NaN) != 0) S.Append(string.Format("Change={0}{1}", NetChange, SEP));              
                if (PrevClose.CompareTo(Double.NaN) != 0) S.Append(string.Format("PrevClose={0}{1}", PrevClose, SEP));

                if (Change.Updated)
                {
                    S.Append(string.Format("Net={0}{1}", Change.Price, SEP));
                }

                if (BidSize > 0) S.Append(string.Format("BidSize={0}{1}", BidSize, SEP));
                if (AskSize > 0) S.Append(string.Format("AskSize={0}{1}", AskSize, SEP));
                if (LastSize > 0) S.Append(string.Format("LastSize={0}{1}", LastSize, SEP));
                if (Volume > 0) S.Append(string.Format("Volume={0}{1}", Volume, SEP));
                // NaN > 0.0 is false, so an unset OpenInterest is skipped along with zero and
                // negative values.
                if (OpenInterest > 0.0) S.Append(string.Format("OpenInterest={0}{1}", OpenInterest, SEP));

                if (Message != null) S.Append("Message=" + Message + SEP);

                // Only times later than DateTime.MinValue are printed, with milliseconds kept to
                // three digits; the default DateTime of Time equals MinValue and is skipped the
                // same way.
                if (UpdateTime.CompareTo(DateTime.MinValue) > 0) { S.Append(string.Format("DateTime={0:yyyy-MM-dd HH:mm:ss.fff}{1}", UpdateTime, SEP)); }

                if (Time.CompareTo(DateTime.MinValue) > 0) { S.Append(string.Format("Time={0:yyyy-MM-dd HH:mm:ss.fff}{1}", Time, SEP)); }

                if (Epoch > 0) S.Append(string.Format("Epoch={0}{1}", Epoch, SEP));
                if (Caller != null) S.Append("Caller=" + Caller + SEP);
                S.Append(string.Format("Delayed={0}{1}", Delayed, SEP));
                S.Append("UpdateType=" + UpdateType + SEP);

                // A null TradeConditions passes this test, since null differs from the empty
                // string, and prints with an empty value.
                if (TradeConditions != "")
                {
                    S.Append("TradeConditions=" + TradeConditions + SEP);
                }

                S.Append(string.Format("SubscriptionType={0}{1}", SubscriptionType, SEP));
                S.Append(string.Format("TickCount={0}{1}", TickCount, SEP));
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
                Errors++;
            }
            return S.ToString();
        }
        /// <summary>
        /// Json serializes the public properties through Newtonsoft, Errors included. An enum value
        /// outside the three cases returns an empty string.
        /// </summary>
        public string ToString(SSEnums.ToStringType AType)
        {
            string R = "";

            switch (AType)
            {
                case SSEnums.ToStringType.Pipe: R = ToString("|"); break;
                case SSEnums.ToStringType.CRLF: R = ToString("\r\n"); break;
                case SSEnums.ToStringType.Json: R = Newtonsoft.Json.JsonConvert.SerializeObject(this); break;
            }

            return R;
        }
        /// <summary>
        /// The parameterless form gives the pipe-separated text.
        /// </summary>
        public override string ToString()
        {
            return ToString("|");
        }
    }
}
