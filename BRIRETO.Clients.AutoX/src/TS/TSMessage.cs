/*
 * Parses TradeStation notification mails into immutable order, alert or test messages. The
 * constructor collects "Key: value" lines and classifies the report by the first line. For order
 * reports it splits the order text into OrderFields, normalized as side, quantity, symbol, "@" and
 * then the rest, and it throws TSEmailException when that shape cannot be reached. Comparison
 * helpers match messages by position, order and opposite side, and instances sort by creation ID.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BRIRETO.Clients.AutoX.Panels.QueuedMessages;

namespace BRIRETO.Clients.AutoX.TS
{
    class TSEmailException : Exception
    {
        public TSEmailException(String s)
            : base(s)
        {
        }
    }

    public class TSMessage : IComparable<TSMessage>
    {

        private const String TS_StrategyActiveOrder = "TradeStation - Strategy Active Order for";
        private const String TS_TestMessage = "TradeStation - Test Message";
        private const String TS_TestMessage2 = "This is a test message sent from TradeStation";
        private const String TS_StrategyFilledOrder = "TradeStation - Strategy Filled Order for";
        private const String TS_StrategyCancelledOrder = "TradeStation - Strategy Canceled Order for";
        private const String TS_StrategyReplacedOrder = "TradeStation - Strategy Replaced Order for";
        private const String TS_TradeStation = "TradeStation : ";
        private const String TS_Alert = " Alert ";
        /// <summary>
        /// Incremented for every instance, including Empty, so IDs follow creation order within the
        /// process.
        /// </summary>
        private static Int32 ID_counter = 0;

        public readonly Int32 ID = ID_counter++;
        public readonly String Symbol = String.Empty;
        public readonly String Workspace = String.Empty;
        public readonly String Signal = String.Empty;
        public readonly String Interval = String.Empty;
        public readonly String TSOrder = String.Empty;
        public readonly String Source = String.Empty;
        public readonly String Info = String.Empty;
        /// <summary>
        /// Both times default to construction time, and Occured is replaced only when an OCCURRED
        /// field parses.
        /// </summary>
        public readonly DateTime Timespan = DateTime.Now;
        public readonly DateTime Occured = DateTime.Now;
        public ReportType ReportType = ReportType.None;
        public readonly TSSide Side;
        public readonly Int32 Qty;
        public Boolean SendAsMarket;
        public readonly String[] OrderFields = new String[0];
        public static TSMessage Empty = new TSMessage();

        private TSMessage()
        {
        }

        /// <summary>
        /// Each line is split at its first colon. The key is upper-cased and left untrimmed, and
        /// the value is trimmed. A later line with the same key overwrites an earlier one, and
        /// lines with no non-empty key and value pair are ignored.
        /// </summary>
        private TSMessage(String[] text)
        {
            String line0 = text[0];
            SortedDictionary<String, String> fields = new SortedDictionary<String, String>();

            foreach (String line in text)
            {
                String[] items = line.Trim().Split(new Char[] { ':' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (items.Length == 2)
                {
                    String key = items[0].ToUpper();
                    fields[key] = items[1].Trim();
                }
            }
            if (fields.ContainsKey("ORDER"))
                TSOrder = fields["ORDER"];

            if (fields.ContainsKey("SIGNAL"))
                Signal = fields["SIGNAL"];

            if (fields.ContainsKey("WORKSPACE"))
                Workspace = fields["WORKSPACE"];

            if (fields.ContainsKey("INTERVAL"))
                Interval = fields["INTERVAL"];

            if (fields.ContainsKey("SOURCE"))
                Source = fields["SOURCE"];

            if (fields.ContainsKey("INFO"))
                Info = fields["INFO"];

            if (fields.ContainsKey("OCCURRED"))
            {
                try
                {
                    Occured = DateTime.Parse(fields["OCCURRED"]);
                }
                catch { }
            }
            // Takes the last word of the first line as the symbol. It is kept only for alerts,
            // cleared for tests, and rebuilt from the order text otherwise.
            Int32 p = line0.LastIndexOf(' ');
            if (p > -1)
                Symbol = line0.Substring(p + 1);

            if (line0.StartsWith(TS_TestMessage) ||
                line0.StartsWith(TS_TestMessage2))
            {
                ReportType = ReportType.Test;
                Symbol = String.Empty;
                return;
            }
            else if (line0.StartsWith(TS_StrategyActiveOrder))
                ReportType = ReportType.Active;
            else if (line0.StartsWith(TS_StrategyFilledOrder))
                ReportType = ReportType.Filled;
            else if (line0.StartsWith(TS_StrategyCancelledOrder))
                ReportType = ReportType.Cancelled;
            else if (line0.StartsWith(TS_StrategyReplacedOrder))
                ReportType = ReportType.Replaced;
            else if (line0.StartsWith(TS_TradeStation) &&
                     line0.Contains(TS_Alert))
            {
                ReportType = ReportType.Alert;
                return;
            }
            // An unrecognized first line leaves ReportType at None and still goes through order
            // parsing.
            OrderFields = TSOrder.ToUpper().Split(new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            if (OrderFields.Length < 4)
                throw new TSEmailException("Incorrect format of order description");

            String actionText = TSOrder.ToLower();
            // Two-word sides are collapsed to one token so the quantity sits at index 1. For
            // ["BUY","TO","COVER","5","X","@"], the copy and the resize give ["BUY","5","X","@"].
            if (actionText.StartsWith("buy to cover"))
            {
                Side = TSSide.BuyToCover;
                Array.ConstrainedCopy(OrderFields, 3, OrderFields, 1, OrderFields.Length - 3);
                Array.Resize(ref OrderFields, OrderFields.Length - 2);
            }
            else if (actionText.StartsWith("sell short"))
            {
                Side = TSSide.SellShort;
                Array.ConstrainedCopy(OrderFields, 2, OrderFields, 1, OrderFields.Length - 2);
                Array.Resize(ref OrderFields, OrderFields.Length - 1);
            }
            else if (actionText.StartsWith("buy"))
                Side = TSSide.Buy;
            else if (actionText.StartsWith("sell"))
                Side = TSSide.Sell;
            else throw new TSEmailException("Unknown order side");


            // Non-breaking spaces and the invariant group separator are removed first, so "1,000"
            // parses as 1000.
            if (!Int32.TryParse(OrderFields[1].Replace(Char.ConvertFromUtf32(160), "").Replace(NumberFormatInfo.InvariantInfo.NumberGroupSeparator, ""), out Qty))
            {
                throw new TSEmailException("Incorrect Quantity: " + OrderFields[1]);
            }

            Symbol = String.Empty;
            // Collects the tokens from index 2 up to "@" into Symbol, skipping "OF". nrOfWabble
            // counts the tokens beyond the first. For ["BUY","2","ABC","OF","DEF","@","10"] the
            // count is 2 and Symbol is "ABC DEF". The shift then gives ["BUY","2","ABC
            // DEF","@","10"].
            Int32 nrOfWabble = -1;
            for (Int32 i = 2; i < OrderFields.Length && OrderFields[i] != "@"; i++)
            {
                nrOfWabble++;
                if (OrderFields[i] == "OF")
                    continue;
                if (!String.IsNullOrEmpty(Symbol))
                    Symbol += " ";
                Symbol += OrderFields[i];
            }
            if (nrOfWabble > 0)
            {
                Array.ConstrainedCopy(OrderFields, 3 + nrOfWabble, OrderFields, 3, OrderFields.Length - nrOfWabble - 3);
                Array.Resize(ref OrderFields, OrderFields.Length - nrOfWabble);
                OrderFields[2] = Symbol;
            }

            // After normalization, index 3 must hold "@".
            if (OrderFields.Length < 4 || OrderFields[3] != "@")
                throw new TSEmailException("Incorrect @ separator: " + (OrderFields.Length < 4 ? String.Empty : OrderFields[3]));
        }

        #region Parse

        public static TSMessage Parse(String[] text)
        {
            return new TSMessage(text);
        }

        #endregion

        /// <summary>
        /// Two messages concern the same position when workspace, interval and symbol all match.
        /// </summary>
        public Boolean IsSamePosition(TSMessage msg)
        {
            return Workspace == msg.Workspace &&
                Interval == msg.Interval &&
                Symbol == msg.Symbol;
        }

        #region IsSame..., IsOpposite...
        /// <summary>
        /// With exact set, the full order text must match. Otherwise only the side must match.
        /// Signal and position must match in both cases.
        /// </summary>
        public Boolean IsSameOrder(TSMessage msg, Boolean exact)
        {
            return ((exact && TSOrder == msg.TSOrder) ||
                (!exact && Side == msg.Side)) &&
                Signal == msg.Signal &&
                IsSamePosition(msg);
        }

        /// <summary>
        /// Opposite means one side buys (Buy or BuyToCover) and the other sells, with equal
        /// quantity and the same position.
        /// </summary>
        internal Boolean IsOppositeOrder(TSMessage msg)
        {
            return IsBuy != msg.IsBuy &&
                Qty == msg.Qty &&
                IsSamePosition(msg);
        }
        #endregion

        public Boolean IsBuy { get { return Side == TSSide.Buy || Side == TSSide.BuyToCover; } }

        /// <summary>
        /// "5 min." gives 5 and "Daily" gives 1440. Any other interval gives 0. For "min."
        /// intervals, the text before the first space must be an integer.
        /// </summary>
        public Int32 Minutes
        {
            get
            {
                if (Interval.EndsWith("min."))
                {
                    return Int32.Parse(Interval.Substring(0, Interval.IndexOf(' ')));
                }
                if (Interval.EndsWith("Daily"))
                {
                    return 1440;
                }
                return 0;
            }
        }

        #region IComparable<TSMessage> Members

        /// <summary>
        /// Sorts by ID, which is creation order.
        /// </summary>
        public Int32 CompareTo(TSMessage other)
        {
            return ID.CompareTo(other.ID);
        }

        #endregion
    }
}
