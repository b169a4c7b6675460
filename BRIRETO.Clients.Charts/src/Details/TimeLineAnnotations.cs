/*
 * Supplies vertical time line annotations at configured times of day. Get produces them on demand
 * for a requested period. After Activate, a WinForms timer also ticks once a minute and, for each
 * configured time already passed today, replaces that time's earlier line by raising Remove and
 * Add. Visible gates both paths, and changes to Visible or to the Times list raise Changed.
 * Deactivate and Dispose stop the timer.
 */
namespace BRIRETO.Clients.Charts.Details
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    using Custom.Colors;
    using Details.Lines;
    using Profiles;
    using System.Drawing.Design;
    using Utils;
    using BRIRETO.WinForms.Classes;

    using TimeSeries;

    public class TimeLineAnnotations : IAutoAnnotationProvider, IDisposable
    {
        bool _Visible;

        public TimeLineAnnotations()
        {
            
        }

        [Description("Show/hide time line annotations")]
        [Category("Filter")]
        [XmlSerializable]
        public bool Visible { get => _Visible; set {
                if (_Visible != value) {
                    _Visible = value;
                    RaiseChanged();
                }
            } }

        /// <summary>
        /// Stops the timer and detaches Tick before disposing the timer.
        /// </summary>
        public void Dispose()
        {
            Unhook();
            m_Timer.Dispose();
        }

        private bool Hooked;

        /// <summary>
        /// Keyed by each configured time's short time string and holding the timestamp last added
        /// for it, so that a new day's line can replace the old one. Two times that produce the
        /// same short string share one entry.
        /// </summary>
        readonly Dictionary<string, DateTime> _Last = new Dictionary<string, DateTime>();

        private void Hook()
        {
            // The flag keeps repeated Activate calls from attaching the Tick handler twice.
            if (Hooked == false)
            {
                m_Timer.Enabled = true;
                m_Timer.Tick += Timer_Tick;
                m_Timer.Interval = 60000;
                m_Timer.Start();

                Hooked = true;
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (!Visible) {
                return;
            }

            // Example for 09:30: ticks before 09:30 skip it as still in the future. The first tick
            // after 09:30 adds today's line, removing yesterday's first if one was stored. Later
            // ticks find the stored key equal and do nothing. Seconds of the configured time are
            // ignored.
            foreach (var time in Times) {

                DateTime key = DateTime.Today.AddHours(time.Value.Hour).AddMinutes(time.Value.Minute);

                string time_key = time.Value.ToString("t");

                if (!_Last.ContainsKey(time_key) || _Last[time_key] != key) {

                    if (key > DateTime.Now) {
                        continue;
                    }

                    if (_Last.ContainsKey(time_key)) {
                        RaiseRemove(_Last[time_key]);
                    }

                    _Last[time_key] = key;

                    RaiseAdd(new TimeLine(key, time.Color, time.Width, time.Style));
                }
            }
        }

        private void Unhook()
        {
            if (Hooked)
            {
                m_Timer.Enabled = false;
                m_Timer.Tick -= Timer_Tick;
                m_Timer.Stop();

                Hooked = false;
            }
        }

        private TimeLines _Times = new TimeLines();

        [XmlSerializable]
        [DisplayName("Time Lines")]
        [Description("Collection of vertical time lines")]
        public TimeLines Times
        {
            get { return _Times; }
            set
            {
                // Detaching from the old list before attaching to the new one leaves at most one
                // handler, even when the same list is assigned again, as Activate does.
                if (_Times != null)
                    _Times.Changed -= TimeLinesChanged;

                _Times = value;

                if (_Times != null)
                    _Times.Changed += TimeLinesChanged;
            }
        }

        private void TimeLinesChanged(object sender, System.EventArgs e)
        {
            RaiseChanged();
        }

        /// <summary>
        /// Lazily yields one annotation per configured time per day, from the start of the period
        /// up to the earlier of the period's end and the current time. Visible is read when
        /// enumeration starts, and timeframe and timeAlignment do not affect the result.
        /// </summary>
        public IEnumerable<IAutoAnnotation> Get(DateTime from, DateTime to, Timeframe timeframe, TimeSpan timeAlignment)
        {
            if (Visible)
            {
                foreach (var time in Times)
                {
                    // Example: from Mon 10:00 to Wed 12:00 with a time of 09:00. Mon 09:00 is
                    // before the start, so the walk begins at Tue 09:00 and yields Tue and Wed
                    // 09:00 if both have already passed.
                    var timestamp = from.Date.Add(time.Value.TimeOfDay);
                    if (timestamp < from) {
                        timestamp = timestamp.AddDays(1);
                    }

                    while (timestamp <= to && timestamp <= DateTime.Now )
                    {
                        yield return new TimeLineAnnotation(this, new TimeLine(timestamp, time.Color, time.Width, time.Style));
                        timestamp = timestamp.AddDays(1);
                    }
                }
            }
        }

        internal const string DateTimeTag = "DateTime";

        [Browsable(false)]
        public IEnumerable<string> TagNames
        {
            get { return new[] { DateTimeTag }; }
        }

        [Browsable(false)]
        public string Name
        {
            get { return Resources.Localize("Time  Lines"); }
        }

        public event EventHandler Changed;
        public event AddAnnotationEvent Add;
        public event AnnotationEvent Remove;
        public event AnnotationEvent AnnotationChanged;

        protected void RaiseAnnotationChanged(IAutoAnnotationProvider provider, string tag, object value)
        {
            AnnotationChanged?.Invoke(provider, tag, value);
        }

        /// <summary>
        /// Returns a fresh provider; Visible, Times and History are not carried over.
        /// </summary>
        public IAutoAnnotationProvider Clone()
        {
            return new TimeLineAnnotations();
        }

        private BRIRETO.Clients.Charts.TimeSeries.HistoryTimeSeries _History;

        [Browsable(false)]
        public TimeSeries.HistoryTimeSeries History
        {
            get { return _History; }
            set { _History = value; }
        }

        [Browsable(false)]
        public bool MasterOnly
        {
            get { return false; }
        }

        private void RaiseChanged()
        {
            if (Changed != null)
                Changed(this, null);
        }

        private void RaiseAdd(TimeLine timeLine)
        {
            Add(new TimeLineAnnotation(this, timeLine));
        }

        /// <summary>
        /// The old line is identified by DateTimeTag and its timestamp.
        /// </summary>
        private void RaiseRemove(DateTime timeStamp)
        {
            Remove(this, DateTimeTag, timeStamp);
        }

        /// <summary>
        /// Starts the minute timer, then assigns Times to itself so that its Changed event is
        /// hooked even for the initial list.
        /// </summary>
        public void Activate() {
            Hook();
            Times = _Times;
        }

        public void Deactivate()
        {
            Unhook();
        }

        private readonly System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer();

        private const int TICK_INTERVAL = 60000;
    }

    public class TimeLineAnnotation : IAutoAnnotation
    {
        private readonly TimeLineAnnotations _timeLineAnnotations;
        private readonly TimeLine _timeLine;

        public TimeLineAnnotation(TimeLineAnnotations timeLineAnnotations, TimeLine timeLine)
        {
            _timeLineAnnotations = timeLineAnnotations;
            _timeLine = timeLine;
        }

        /// <summary>
        /// The annotation carries no price, text or tags; only the time and the line's color, width
        /// and style are used.
        /// </summary>
        public DateTime Point => _timeLine.Value;

        public double Price => 0;

        public string Text => string.Empty;

        public string Tooltip => string.Empty;

        public object GetTag(string name)
        {
            return null;
        }

        public string AnchorTo => string.Empty;

        public Color BackColor => _timeLine.Color;

        public Color ForeColor => _timeLine.Color;

        /// <summary>
        /// Each annotation is shown as an infinite vertical line that uses the time line's style
        /// and width.
        /// </summary>
        public DrawingObject CreateContainer()
        {
            return new VerticalLine {LineMode = LineMode.Infinite, Style = _timeLine.Style, Width = _timeLine.Width};
        }

        public IAutoAnnotationProvider Provider => _timeLineAnnotations;
    }

    [XmlSerializable]
    public class TimeLine : LineProperties
    {
        public TimeLine() : base(Color.Black) {
        }

        public TimeLine(DateTime Value, Color Color, int Width, DashStyle Style) : base(Color, Width, Style ) {
            this.Value = Value;
        }

        /// <summary>
        /// For configured entries only the time of day is used: Get reads TimeOfDay, and the timer
        /// reads Hour and Minute.
        /// </summary>
        public DateTime Value { get; set; } = DateTime.MinValue;
    }

    [Editor(typeof(TimeLinesEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class TimeLines : List<TimeLine>
    {
        /// <summary>
        /// Raised only through OnChanged; the list's own Add and Remove do not raise it.
        /// </summary>
        public event EventHandler Changed;

        internal void OnChanged()
        {
            if (Changed != null)
                Changed(this, null);
        }

        public override string ToString()
        {
            return Resources.Localize("List of Time Lines");
        }
    }
}
