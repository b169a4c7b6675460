/*
 * Keeps a per-bar history of strings in a list whose last entry is the current bar. Index 0 reads
 * the current value and higher indexes read earlier bars. PreCalculate runs before each bar's
 * evaluation and either opens a new entry or rolls the current one back.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
    using System.Collections.Generic;
    using BRIRETO.Clients.Charts.TimeSeries;

    public class StringSeries : IHistorical
    {
        public StringSeries() : this(string.Empty) { }
        readonly List<string> History = new List<string>();
        public StringSeries(string s)
        {
            History.Add(s);
        }

        public string Value
        {
            get { return History.Count == 0 ? string.Empty : History[History.Count - 1]; }
            set
            {
                if (History.Count == 0)
                    History.Add(value);
                else History[History.Count - 1] = value;
            }
        }

        /// <summary>
        /// Bars back from the current one: with entries [a, b, c], n=0 gives c and n=1 gives b. A
        /// negative n, or an n past the oldest entry, gives an empty string.
        /// </summary>
        public string this[int n]
        {
            get
            {
                if (n < 0)
                    return string.Empty;
                int indx = History.Count - 1 - n;
                if (indx < 0)
                    return string.Empty;
                return History[indx];
            }
        }


        public static implicit operator StringSeries(string s)
        {
            return new StringSeries(s);
        }

        public static implicit operator string(StringSeries s)
        {
            return s.Value;
        }

        public override string ToString()
        {
            return Value;
        }

        public void PreCalculate(bool newBar)
        {
            if (newBar)
            {
                // A new bar starts as a copy of the last value.
                History.Add(Value);
            }
            else
            {
                // Recalculating the same bar restores the previous bar's value. With only one
                // entry, this[1] is empty, so Value becomes empty.
                Value = this[1];
            }
        }

        public void PostCalculate()
        {
        }
    }
}
