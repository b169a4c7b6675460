/*
 * Base for per-contract data: it holds bar history for each timeframe, hands history changes to
 * the registered data consumers, and derives price scaling from a tick size and price scale that
 * subclasses may override. New bars arrive through Add, which drops invalid bars, merges the rest,
 * trims the history, fixes close times and notifies consumers that show that timeframe. Import
 * loads a CSV file, either by reading its header or by asking the user to choose a column layout,
 * and then replaces all history.
 */
namespace BRIRETO.Clients.Charts.Utils
{
    using BRIRETO.Clients.Charts.Profiles;
    using BRIRETO.WinForms.Classes;
    using BRIRETO.WinForms.Dialogs.Messages;

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    public abstract class GeneralContractInfo
    {
        public BarStorage History { get; } = new BarStorage();

        protected readonly List<IDataConsumer> DataConsumers = new List<IDataConsumer>();
        internal static int PacketTimeout = 3000;


        #region Abstract
        public abstract string Description { get; }
        public abstract string Exchange { get; }
        public abstract DateTime ExpirationDate { get; }
        public abstract bool HasVolumeData { get; }
        public abstract string Symbol { get; }
        public abstract string BaseSymbol { get; }
        public abstract double AskPrice { get; }
        public abstract double BidPrice { get; }
        public abstract double LastPrice { get; }
        public abstract double PrevClose { get; }

        public abstract void RequestHistory(DateTime dtStart, Timeframe timeframe);
        public abstract void RequestHistory(int amount, Timeframe timeframe);
        #endregion

        protected GeneralContractInfo()
        {
        }

        public virtual string Format(double value)
        {
            // Four fixed decimals in the current culture: 1.23456 becomes "1.2346".
            return value.ToString("f4");
        }
        public virtual double TickSize
        {
            get
            {
                return 0.0001;
            }
        }
        public virtual double DPP
        {
            get
            {
                // With the default tick size of 0.0001 this is 100000.
                return 10.0 / TickSize;
            }
        }
        public virtual double PriceScale
        {
            get
            {
                return 10000.0;
            }
        }
        public double PointValue
        {
            get
            {
                // With the defaults: 100000 / 10000 = 10.
                return DPP / PriceScale;
            }
        }
        public double Point
        {
            get
            {
                return 1.0 / PriceScale;
            }
        }
        public double MinMove
        {
            get
            {
                // With the defaults: 10000 * 0.0001 = 1.
                return PriceScale * TickSize;
            }
        }

        public virtual TimeSpan StartTime
        {
            get
            {
                // Start and stop both default to zero; close-time clipping in
                // UpdateCloseTimestamps applies only when they differ.
                return new TimeSpan();
            }
        }
        public virtual TimeSpan StopTime
        {
            get
            {
                return new TimeSpan();
            }
        }
        protected virtual bool UseCache
        {
            get
            {
                return true;
            }
        }

        public virtual void AddDataConsumer(IDataConsumer DataConsumer)
        {
            // Consumers are matched by ConsumerID, so a second registration with the same id is
            // ignored.
            if (DataConsumers.Find(dc => dc.ConsumerID == DataConsumer.ConsumerID) != null)
                return;
            DataConsumers.Add(DataConsumer);
            DataConsumer.TimeframeChanged += DataConsumer_TimeframeChanged;
        }

        private void DataConsumer_TimeframeChanged(object sender, EventArgs e)
        {
            CheckUnusedSubscriptions();
        }

        public virtual void RemoveDataConsumer(IDataConsumer DataConsumer)
        {
            // The handler is detached only when the consumer was in the list, but unused
            // subscriptions are checked either way.
            if (DataConsumers.Remove(DataConsumer))
                DataConsumer.TimeframeChanged -= DataConsumer_TimeframeChanged;
            CheckUnusedSubscriptions();
        }

        protected virtual void CheckUnusedSubscriptions()
        {
        }

        internal virtual void OnHistoryChanged(BarList newBars, DataChangedMode mode, Timeframe timeframe, ref bool isProcessed)
        {
            // Iterates over a snapshot, so consumers can register or unregister during their
            // callbacks.
            var dataConsumers = DataConsumers.ToArray();
            foreach (var dc in dataConsumers)
            {
                if (dc.CurrentTimeframe == timeframe)
                {
                    var p = false;
                    dc.HistoryChanged(newBars, mode, ref p);
                    // The result is true if any matching consumer reports that it processed the
                    // change.
                    isProcessed |= p;
                }
            }
        }

        public static DateTime AlignTime(DateTime dt, double minutes, DateTime dtPreviousCloseTime)
        {
            return Tools.AlignTime(dt, minutes, dtPreviousCloseTime);
        }

        internal void Refresh(DateTime dtStart, Timeframe timeframe)
        {
            // Clearing first means the requested history fills an empty timeframe instead of
            // merging into old bars.
            Clear(timeframe);
            RequestHistory(dtStart, timeframe);
        }

        protected virtual void Clear(Timeframe timeframe)
        {
            History.Clear(timeframe);
        }

        public static double InitialDailyRequest(Timeframe timeframe)
        {
            // Reduces to max(1/12, minutes / 10): 5-minute bars give 0.5, 1-minute bars give 0.1,
            // and zero minutes gives the 1/12 floor.
            return Math.Max(1.0 / 12, (60 / 5d) * 12 * timeframe.Minutes / (24 * 60));
        }

        internal void Import(System.IO.StreamReader streamReader, TimeSpan ts)
        {
            var hasHeader = false;
            //It is better to give an exact format "Date,Time,Open,High,Low,Close,Volume"
            var formatValues = new[] { "Date", "Time", "Open", "High", "Low", "Close", "Volume" };
            //Seek index of formatValues items in the dataFormat
            var dataFormat = new int[formatValues.Length];
            string line;
            // The first line is tested as a header. Names must match exactly (ordinal and
            // case-sensitive), and finding any one of them marks the file as having a header.
            if ((line = streamReader.ReadLine()) != null)
            {
                var array = line.Split(',');
                var maxIndex = -1;
                for (var i = 0; i < dataFormat.Length; i++)
                {
                    var valIdx = Array.FindIndex(array, str => string.CompareOrdinal(str, formatValues[i]) == 0);
                    dataFormat[i] = valIdx;
                    if (valIdx > maxIndex)
                        maxIndex = valIdx;
                    if (!hasHeader && dataFormat[i] != -1)
                        hasHeader = true;
                }
                //Column for Volume is last, but it can be missed
                var lastIdx = formatValues.Length - 1;
                // A missing Volume column is assumed to follow the right-most column found; for
                // "Date,Time,Open,High,Low,Close" that is index 6.
                if (hasHeader && dataFormat[lastIdx] == -1)
                    dataFormat[lastIdx] = maxIndex + 1;
            }

            var barlist = new BarList();

            if (hasHeader)
            {
                try
                {
                    // The reader is already past the header, so parsing starts at the second line.
                    barlist = ImportData(streamReader, dataFormat);
                }
                catch (Exception)
                {
                    //Switching formats
                    hasHeader = false;
                    // On a parse failure the stream is rewound and the header line skipped again,
                    // and the user is then asked for a layout.
                    ResetStream(streamReader);
                    streamReader.ReadLine();
                    barlist.Clear();
                }
            }
            else
            {
                // Without a header, the first line is data, so reading starts over from the
                // beginning.
                ResetStream(streamReader);
            }

            if (!hasHeader)
            {
                //Set format "1. <Date>,<Time>,<Open>,<High>,<Low>,<Close>,<Volume>"
                string[] formats = {
                                      "1. <Date>,<Time>,<Open>,<High>,<Low>,<Close>,<Volume>",
                                      "2. <DateTime>,<Open>,<High>,<Low>,<Close>,<Volume>",
                                      "3. <DateTime>,<High>,<Low>,<Open>,<Close>,<Volume>"
                                  };
                var inputFormat = formats[0]; // default format value will be selected in InputBox
                inputFormat = BRIRETO.WinForms.Dialogs.InputBox.ExecuteLocalized(
                    "Import format",
                    "Please select the appropriate import format:",
                    inputFormat,
                    formats, true);
                // A cancelled dialog leaves the history untouched.
                if (inputFormat == null)
                    return;
                // Each row lists the column for Date, Time, Open, High, Low, Close and Volume; a
                // Date of -1 means one combined date-time column at the Time position.
                int[][] dataFormatNumbers =
                {
                    new[] { 0, 1, 2, 3, 4, 5, 6 },
                    new[] { -1, 0, 1, 2, 3, 4, 5 },
                    new[] { -1, 0, 3, 1, 2, 4, 5 }
                };
                try
                {
                    // The leading digit of the chosen text selects the row: "3. ..." picks the
                    // third mapping.
                    var index = int.Parse(inputFormat[0].ToString());
                    barlist = ImportData(streamReader, dataFormatNumbers[index - 1]);
                }
                catch (Exception)
                {
                    MessageDialog.AlertLocalized(OwnerStyle.LastFocused, "Error importing data. Data format does not match selected format.");
                    return;
                }
            }
            // The history of every timeframe is cleared, not only that of the imported one.
            History.Clear();
            Add(barlist, Timeframe.FromTimeSpan(ts));
        }

        private void ResetStream(System.IO.StreamReader streamReader)
        {
            streamReader.BaseStream.Position = 0;
            // StreamReader reads ahead into its own buffer, so moving the base stream alone would
            // still return the old buffered text.
            streamReader.DiscardBufferedData();
        }

        private static BarList ImportData(System.IO.TextReader streamReader, IList<int> dataFormat)
        {
            string data;
            var barlist = new BarList();
            var i = 0;
            while ((data = streamReader.ReadLine()) != null)
            {
                var array = data.Split(',');
                var datePart = dataFormat[0] == -1 ? string.Empty : array[dataFormat[0]] + " ";
                var dataIdx = dataFormat[6];
                var bar = new IndexedBar(i++)
                {
                    Ticks = 0,
                    Time = DateTime.Parse(datePart + array[dataFormat[1]]),
                    Open = double.Parse(array[dataFormat[2]], CultureInfo.InvariantCulture),
                    High = double.Parse(array[dataFormat[3]], CultureInfo.InvariantCulture),
                    Low = double.Parse(array[dataFormat[4]], CultureInfo.InvariantCulture),
                    Close = double.Parse(array[dataFormat[5]], CultureInfo.InvariantCulture)
                };
                // Volume is optional per line; lines too short for that column keep the default
                // volume.
                if (dataIdx != -1 && dataIdx < array.Length)
                    bar.Volume = ulong.Parse(array[dataIdx]);
                barlist.Add(bar);
            }

            // Sorts by time and breaks ties by original line order, which keeps bars with equal
            // times in file order even though List.Sort is not stable.
            barlist.Sort((xBar, yBar) =>
            {
                if (!(xBar is IndexedBar x))
                    return (yBar is IndexedBar) ? -1 : 0;
                if (!(yBar is IndexedBar y))
                    return 1;
                var result = Comparer<DateTime>.Default.Compare(x.Time, y.Time);
                if (result != 0)
                    return result;
                var compRes = x.Index.CompareTo(y.Index);
                return compRes;
            });
            return barlist;
        }

        private class IndexedBar : Bar
        {
            public readonly int Index;

            public IndexedBar(int index) { Index = index; }
        }

        protected internal bool Add(BarList list, Timeframe timeframe)
        {
            var hl = History.Get(timeframe);
            if (list.Count > 0)
            {
                // Runs backwards so that RemoveAt does not shift the indices still to be checked.
                for (var j = list.Count - 1; j >= 0; j--)
                    if (!list[j].IsValid)
                        list.RemoveAt(j);
                var mode = hl.Add(list);
                UpdateCloseTimestamps(hl, mode, timeframe, list.Count);
                // Trimming starts only past 110% of the limit and then cuts back to the limit
                // exactly: with a limit of 1000, 1101 bars lose the 101 oldest.
                if (hl.Count > ChartConfig.MaxPointCount * 1.1)
                {
                    hl.RemoveRange(0, hl.Count - ChartConfig.MaxPointCount);
                    // Removing bars from the front counts as an insert for consumers.
                    mode = DataChangedMode.Insert;
                }
                if (mode != DataChangedMode.None)
                {
                    var p = false;
                    OnHistoryChanged(hl, mode, timeframe, ref p);
                    // Returns whether any consumer processed the change; an empty list or an
                    // unchanged history returns true.
                    return p;
                }
            }
            else
            {
                var p = false;
                // An empty batch still reaches consumers, with mode None.
                OnHistoryChanged(hl, DataChangedMode.None, timeframe, ref p);
            }
            return true;
        }

        private void UpdateCloseTimestamps(BarList bl, DataChangedMode mode, Timeframe timeframe, int newPortionCount)
        {
            // Daily and zero-minute timeframes keep their close timestamps as they are.
            if (timeframe.IsDaily || timeframe.Minutes == 0)
                return;

            var first = 0;
            var last = bl.Count - 1;
            switch (mode)
            {
                case DataChangedMode.AddTrail:
                    // Starts two bars before the new portion: 100 bars with 3 new gives 95, so
                    // bars 95 to 98 are updated.
                    first = bl.Count - newPortionCount - 2;
                    break;
                case DataChangedMode.UpdateLast:
                    first = bl.Count - 2;
                    break;
                default:
                    break;
            }
            // The bound i < last leaves the newest bar's close timestamp unchanged.
            for (int i = Math.Max(0, first); i < last; i++)
            {
                var start = bl[i].Time;
                var stop = start.Add(timeframe.TimeSpan);
                if (StartTime != StopTime)
                {
                    var ct = start.Date.Add(StopTime);
                    // A session stop time inside the bar cuts it short: a 60-minute bar opening at
                    // 15:30 with stop 16:15 closes at 16:15, not 16:30.
                    if (start < ct && ct < stop)
                        stop = ct;
                }
                bl[i].CloseTimestamp = stop;
            }
        }

        internal void RemoveBars(Timeframe tf)
        {
            History.Remove(tf);
        }

        internal bool IsEmpty { get { return History.IsEmpty; } }
    }
}
