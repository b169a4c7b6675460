/*
 * Provides a numeric series that keeps past values per bar in one of two private storages, chosen
 * by history depth. Depths below 1000 use a fixed ring buffer, and larger depths use a growing
 * list that trims its oldest part. Both storages index from the newest value, with 0 as the
 * current bar. PreCalculate runs before each bar: it appends the current value on a new bar, or
 * restores the prior bar's value when the same bar is recalculated. The SeriesOrder indexer maps
 * front-ordered indexes onto the back-ordered storage.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
    using global::System;
    using global::System.Diagnostics;
    using global::BRIRETO.Clients.Charts.TimeSeries;

    public class numeric : BRIRETO.Clients.Charts.TimeSeries.Series, IHistorical
    {
        /// <summary>
        /// Shared counter that gives each instance its own id, used in Text; the first instance
        /// gets 0.
        /// </summary>
        static int idCounter = 0;
        readonly int id = idCounter++;
        storage result;

        public double PreviousValue { get; private set; }

        public numeric() : this(0)
        {
        }

        public numeric(double v) : this(v, int.MaxValue)
        {
        }

        public numeric(double v, int deep_of_history)
        {
            // Depths under 1000 use a preallocated array of depth+1 slots. Larger depths,
            // including the default int.MaxValue, use the list.
            if (deep_of_history < 1000)
                result = new ring(deep_of_history);
            else
                result = new list(deep_of_history);
            // Seeds storage with one entry before Value is assigned, so Length starts at 1 for any
            // depth of at least 1.
            result.Add(0);
            Value = v;
        }

        public static implicit operator double(numeric n)
        {
            return n.Value;
        }

        /// <summary>
        /// Truncates toward zero, as a C# double-to-int cast does, so 2.7 becomes 2.
        /// </summary>
        public static explicit operator int(numeric n)
        {
            return (int)n.Value;
        }

        /// <summary>
        /// Each conversion builds a new numeric with the default unbounded depth, so it uses list
        /// storage and takes a new id.
        /// </summary>
        public static implicit operator numeric(double n)
        {
            return new numeric(n);
        }

        public bool BoolValue
        {
            get
            {
                return !Value.EqualDouble(0);
            }
            set
            {
                this.Value = value ? 1 : 0;
            }
        }

        public void PreCalculate(bool newBar)
        {
            if (newBar)
            {
                // On a new bar, PreviousValue is cleared and the current value is pushed as the
                // newest stored entry, so the bar starts from the last bar's value.
                PreviousValue = 0;
                this.result.Add(Value);
            }
            else
            {
                // Recalculating the same bar keeps the value about to be discarded in
                // PreviousValue, then resets Value to the previous bar's value.
                PreviousValue = Value;
                this.Value = this[1];
            }
        }

        public void PostCalculate()
        {
        }

        private interface storage
        {
            void Add(double value);
            double this[int indx] { get; set; }
            int Count { get; }
        }

        public override int Length
        {
            get { return result.Count; }
        }

        public override string Text
        {
            get { return typeof(numeric).Name + id.ToString(); }
        }

        public override ITimeArr Timestamps
        {
            // Timestamps cannot be read from this series.
            get { throw new NotSupportedException(); }
        }


        /// <summary>
        /// Converts an index into a count back from the newest value. Front order counts from the
        /// oldest: with Length 5, Bar 1 maps to 3. Front results are clamped to 0, so only a
        /// negative Back index gives a negative result.
        /// </summary>
        int ToBackIndex(int Bar, SeriesOrder SeriesOrder)
        {
            if (SeriesOrder == SeriesOrder.Back)
                return Bar;
            else
                return Math.Max(0, this.Length - 1 - Bar);
        }

        public override double this[int Index, SeriesOrder SeriesOrder]
        {
            get
            {
                var at = ToBackIndex(Index, SeriesOrder);
                // A negative back index reads as NaN and is ignored when writing.
                return at > -1 ? result[at] : double.NaN;
            }
            set
            {
                var at = ToBackIndex(Index, SeriesOrder);
                if (at > -1)
                    this.result[at] = value;
            }
        }

        [Conditional("DEBUG")]
        public static void Test()
        {
        }

        /// <summary>
        /// Ring buffer of depth+1 slots, where head marks the newest value and trail marks the next
        /// slot to write.
        /// </summary>
        class ring : storage
        {
            readonly double[] array;

            int head = 0;
            int trail = 0;
            int counter;
            public ring(int deep_of_history)
            {
                this.array = new double[deep_of_history + 1];
            }

            public void Add(double value)
            {
                array[trail] = value;

                trail++;
                if (trail == array.Length)
                    trail = 0;

                // The first add leaves head on slot 0, and each later add moves head onto the slot
                // just written. With ring(1), adding 3.14159, 1.248 and -666 leaves head at 0, 1,
                // 0.
                if (counter > 0)
                {
                    head++;
                    if (head == array.Length)
                        head = 0;
                }
                counter++;
            }

            int adjustIndex(int indx)
            {
                if (counter == 0 || indx < 0 || indx >= array.Length)
                    throw new IndexOutOfRangeException();
                // Counts back from head and wraps around the array: with length 2 and head 0,
                // index 1 maps to slot 1.
                indx = head - indx;
                if (indx < 0)
                    indx += array.Length;
                return indx;
            }

            public double this[int indx]
            {
                get
                {
                    if (counter == 0)
                        return double.NaN;
                    // Reads clamp the index into the array. Writes go straight to adjustIndex and
                    // throw when the ring is empty or the index is out of range.
                    if (indx < 0)
                        indx = 0;
                    if (indx >= array.Length)
                        indx = array.Length - 1;
                    return array[adjustIndex(indx)];
                }
                set
                {
                    array[adjustIndex(indx)] = value;
                }
            }

            public int Count
            {
                get
                {
                    // Caps at depth, one below the array size.
                    return Math.Min(counter, array.Length - 1);
                }
            }


            [Conditional("DEBUG")]
            public static void Test()
            {
                var r = new ring(1);
                r.Add(3.14159);
                r.Add(1.248);
                r.Add(-666);
                r.Add(777);
            }
        }


        class list : storage
        {
            readonly System.Collections.Generic.List<double> _List = new System.Collections.Generic.List<double>(1000);
            readonly int capacity;
            public list(int capacity)
            {
                this.capacity = capacity;
            }

            public void Add(double value)
            {
                _List.Add(value);
                // Drops the oldest capacity values once the list holds more than twice capacity.
                // The first check keeps capacity*2 from overflowing. With list(10), the 21st add
                // leaves 11 values.
                if (capacity < int.MaxValue / 4 && capacity * 2 < this.Count)
                {
                    _List.RemoveRange(0, capacity);
                }
            }

            public double this[int indx]
            {
                get
                {
                    if (Count == 0)
                        return double.NaN;

                    if (indx < 0)
                        indx = 0;
                    // Reads clamp the index into the list. Writes throw in adjustIndex instead.
                    if (indx >= Count)
                        indx = Count - 1;
                    return _List[adjustIndex(indx)];
                }
                set
                {
                    this._List[adjustIndex(indx)] = value;
                }
            }

            int adjustIndex(int indx)
            {
                if (indx < 0 || indx >= Count)
                    throw new IndexOutOfRangeException();
                // Index 0 maps to the last list element, the newest value.
                indx = this.Count - 1 - indx;
                return indx;
            }

            public int Count
            {
                get { return _List.Count; }
            }


            [Conditional("DEBUG")]
            public static void Test()
            {
                var l = new list(10);
                for (int i = 0; i < 50; i++)
                    l.Add(i);
            }
        }

    }
}
