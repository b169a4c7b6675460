/*
 * AxisX maps bar indices of the master series to horizontal pixels, keeps the visible window
 * (ViewPosition, ViewSize) inside the series bounds and builds and draws the time labels under the
 * chart. Draw calls AdjustLabels, which picks a label interval in bars from the profile's
 * TimeInterval or from the physical width, can snap it to the session start, chooses how coarse
 * the date separators should be, and then calls CheckTrailLabels to fill Labels and
 * DailySeparators. The last built position, size and alignment are cached so unchanged views only
 * append trailing labels. Assigning MasterSeries subscribes SeriesChanged, which re-pins the view
 * when auto-scroll is on. DrawRunner paints the cursor's timestamp box on the axis.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using BRIRETO.Clients.Charts.Controls.Chart;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Utils;


namespace BRIRETO.Clients.Charts.Details
{
	/// <summary>
	/// Represents mandatory horisontal axis with integer X points 
	/// </summary>
	public class AxisX : Axis
	{
		private const string IntradayFormat = "HH:mm";
		private const string DailyFormat = "MMM, dd";
		private const string AnotherYearDailyFormat = "MMM, dd yyyy";
		private const string MonthlyFormat = "MMM `yy";

		private readonly ChartControl _chart;
		
		/// <summary>
		/// Labels on the axis
		/// </summary>
		public readonly List<LabelX> Labels = new List<LabelX>();
		/// <summary>
		/// Label interval
		/// </summary>
		public int Interval { get; internal set; }
		/// <summary>
		/// Indexes of the last bar of each day
		/// </summary>
		public readonly List<int> DailySeparators = new List<int>();

		/// <summary>
		/// Determines if points of this axis represent timestamps
		/// </summary>
		public bool DateTimeMode = true;

		/// <summary>
		/// Determines if to check view for fit in physical resolution
		/// </summary>
		public bool CheckResolution = true;

		/// <summary>
		/// Position, size and alignment for which Labels were last built; -1 never matches a real
		/// view, so it forces a rebuild.
		/// </summary>
		private int _oldPos = -1;
		private int _oldSize = -1;
		int _oldAlign = -1;
		/// <summary>
		/// Marks an align value meaning no session alignment; it is also used as the lower bound
		/// for bar indices, so i &gt; Unknown means i &gt;= 0.
		/// </summary>
		const int Unknown = -1;
		/// <summary>
		/// Ordered from finest to coarsest; chosen in AdjustLabels from the average label spacing
		/// in days.
		/// </summary>
		enum Separator
		{
			Daily = 0,
			Weekly,
			Monthly,
			Yearly,
			Never,
		}
		Separator _currentBigSeparator = Separator.Yearly;

		/// <summary>
		/// Created new instance
		/// </summary>
		/// <param name="owner"></param>
		internal AxisX(ChartControl owner)
		{
			_chart = owner;
		}

		/// <summary>
		/// Height of this axis
		/// </summary>
		/// <param name="g"></param>
		/// <returns></returns>
		public int GetHeight(Graphics g)
		{
			// Adds one pixel before truncating, e.g. a 13.6 font height gives 14.
			return (int)(Font.GetHeight(g) + 1.0f);
		}

		internal override void Draw(Graphics g)
		{
			// Labels are rebuilt first so their positions match the current view.
			AdjustLabels();

			var state = g.Transform;
			var last = 0.0f;
			try
			{
				string curr = string.Empty;
				// Labels are laid out with y = 0 at the bottom of the working area, i.e. the top
				// of the axis strip.
				g.TranslateTransform(0, _chart.WorkingArea.Bottom);
				for (int n = 0; n < Labels.Count; n++)
				{
					var lbl = Labels[n];
					var rect = lbl.GetBounds(g);
					// A label is skipped if it repeats the last drawn text or if its left edge
					// falls within 5 pixels of the previous drawn label's right edge.
					if (curr != lbl.Text && last < rect.Left)
					{
						lbl.Draw(g);
						last = rect.Right + 5;
						curr = lbl.Text;
					}
				}
			}
			finally
			{
				g.Transform = state;
			}
		}

		internal void DrawRunners(Graphics g)
		{
			// Save/Restore brings back both the transform and the antialias setting changed below.
			var state = g.Save();
			try
			{
				ChartControl.SetAntiAlias(g, false);
				g.TranslateTransform(0, _chart.WorkingArea.Bottom);
				// The runner is drawn only while the cursor is visible and the crosshair is not
				// hidden.
				if (_chart.CursorX.Visible && _chart.CrosshairOnMouse != CrosshairOnMouse.Hidden)
					DrawRunner(g, _chart.CursorX.Position, _chart.CursorX.Style.Brush);
			}
			finally
			{
				g.Restore(state);
			}
		}

		/// <summary>
		/// Physical width
		/// </summary>
		public int PhysicalWidth => _chart.WorkingArea.Width;

		/// <summary>
		/// Pixels per bar, e.g. an 800-pixel width and ViewSize 200 give 4.0; the ViewSize setter
		/// keeps the divisor at least 1.
		/// </summary>
		internal double Scale => 1.0 * PhysicalWidth / ViewSize;

        /// <summary>
        /// Formats time code
        /// </summary>
        /// <param name="dt"></param>
        public string Format(DateTime dt)
        {
            // Outside date-time mode the text is the whole-day part of the OLE Automation date.
            if (DateTimeMode == false) return ((int)dt.ToOADate()).ToString();
            string fmt = "MMM, dd HH:mm";
            // Monthly bars get month and two-digit year; other daily bars show the year only when
            // it differs from the current year.
            if (_chart.State.Timeframe.IsDaily)
            {
                if (_chart.State.Timeframe.Unit == BarUnit.MonthlyBar)
                    fmt = MonthlyFormat;
                else
                    fmt = (dt.Year != DateTime.Today.Year) ? AnotherYearDailyFormat : DailyFormat;
            }
            else if (MasterSeries.Count > 0)
                if (_chart.State.Timeframe.Unit == BarUnit.Momentum ||
                    _chart.State.Timeframe.Unit == BarUnit.Range ||
                    _chart.State.Timeframe.Unit == BarUnit.Ticks ||
                    _chart.State.Timeframe.Unit == BarUnit.SecondBar)
                {
                    fmt += ":ss";
                }

            // The profile's time zone is applied before formatting, so the text matches the
            // labels.
            return _chart.CurrentProfile.ApplyTimeZone(dt).ToString(fmt);
        }

        internal void DrawRunner(Graphics graphics, int position, Brush brush)
		{
			if (MasterSeries == null) return;
			// The position must be inside the view and a real bar index of the series.
			if (Inside(position) && position < MasterSeries.Count && position >= 0)
			{
				DateTime tm = MasterSeries.GetTimestamp(position);
				// A MaxValue timestamp falls back to the series' last timestamp.
				if (tm == DateTime.MaxValue)
					tm = MasterSeries.GetLastTimestamp();

				string str = Format(tm);

				SizeF size = graphics.MeasureString(str, Font);
				// Two extra pixels pad the box; rect.X++ below shifts the text one pixel into that
				// padding.
				size.Width += 2;
				var x = PositionToPixels(position);

				// The box is centered on the bar's pixel and sits at the top of the axis strip.
				RectangleF rect = new RectangleF(x - size.Width / 2, 0, size.Width, size.Height);
				graphics.FillRectangle(brush, rect);
				// Text uses the chart background color on a box filled with the cursor brush, so
				// it reads as inverted.
				using (var fgBrush = new SolidBrush(_chart.BackColor))
				{
					rect.X++;
					try
					{
						graphics.DrawString(
							str,
							Font, fgBrush, rect, StringFormat.GenericDefault);
					}
					catch
					{		// GDI+ kind of magic
					}
				}
			}
		}

		/// <summary>
		/// Checks if point belongs to current scope
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public bool Inside(int value)
		{
			// Half-open range: ViewPosition is inside, ViewPosition + ViewSize is not.
			return ViewPosition <= value && value < (ViewPosition + ViewSize);
		}

		private int _viewSize = 100;
		/// <summary>
		/// Number of displaying bars
		/// </summary>
		public int ViewSize
		{
			set
			{
				// Clamped to at least one bar and, when resolution checking is on and the width is
				// known, to one bar per pixel, e.g. width 600 turns 1000 into 600.
				if (value < 1) value = 1;
				if (CheckResolution == true && _chart.WorkingArea.Width > 0)
					if (value > _chart.WorkingArea.Width)
						value = _chart.WorkingArea.Width;
				if (_viewSize == value) return;
				_viewSize = value;
				var profile = _chart.CurrentProfile;
				// The new size goes to the profile's NumberOfBars; the chart is invalidated
				// directly only when the profile already holds that value.
				if (profile.NumberOfBars != _viewSize)
					profile.NumberOfBars = _viewSize;
				else
					_chart.InvalidateAll();
			}
			get { return _viewSize; }
		}

		private int _viewPosition;
		/// <summary>
		/// Index of very first bar in current view
		/// </summary>
		public int ViewPosition
		{
			set
			{
				// The upper clamp runs first, so with Maximum 0 the value becomes -1 and then 0.
				if (value >= Maximum)
					value = Maximum - 1;
				if (value < 0)
					value = 0;
				if (_viewPosition == value) return;
				_viewPosition = value;
				// Repaint and the view-changed event happen only when the position actually
				// changes.
				_chart.InvalidateAll();
				_chart.RaiseXViewChanged();
			}
			// _viewPosition is also written directly by AdjustLabels, and the getter never returns
			// a negative value.
			get { return Math.Max(0, _viewPosition); }
		}

		/// <summary>
		/// Specifies current view as viewSize + viewPosition
		/// </summary>
		/// <param name="size"></param>
		/// <param name="position"></param>
		public void SetView(int size, int position)
		{
			// Size is set before position because Maximum, which clamps the position, depends on
			// ViewSize when a right margin is on.
			ViewSize = size;
			ViewPosition = position;
			var state = _chart.State;
			// The state's ViewSize is stored only when the requested position was accepted without
			// clamping.
			if (ViewPosition == position && state != null)
				state.ViewSize = ViewSize;
		}


		/// <summary>
		/// Right margin
		/// </summary>
		internal bool RightMargin => _chart.CurrentProfile?.Offset == true;


		/// <summary>
		/// Maximum value of ViewPosition property
		/// </summary>
		public int Maximum
		{
			get
			{
				// Without a profile there is no scrollable range.
				if (_chart.CurrentProfile == null) return 0;
				var cnt = _masterSeries?.Count ?? 0;
				if (!RightMargin)
					return cnt + _chart.CurrentProfile.MaxOffset;
				int viewSize = ViewSize < cnt ? ViewSize : cnt;
				// With a right margin, 15% of the view (capped by the bar count, at least 2) is
				// added, e.g. 1000 bars and ViewSize 200 give 1000 + 30 + MaxOffset.
				return cnt + (int)Math.Max(2, Math.Round(viewSize * 0.15)) + _chart.CurrentProfile.MaxOffset;
			}
		}

		private ComposedMasterSeries _masterSeries;

		internal ComposedMasterSeries MasterSeries
		{
			set
			{
				//if seriesEnumerator changed
				if (value == _masterSeries) return;

				// The old series is unsubscribed so it no longer drives this axis.
				if (_masterSeries != null)
					_masterSeries.SeriesChanged -= SeriesChanged;
				_masterSeries = value;
				if (_masterSeries != null)
					_masterSeries.SeriesChanged += SeriesChanged;
			}
			get { return _masterSeries; }
		}


		/// <summary>
		/// Updates view when seriesEnumerator changed
		/// </summary>
		void SeriesChanged(DataSeries series, DataChangedMode mode, int count)
		{
			// Every change except an update of the last bar restores the chart view.
			if (mode != DataChangedMode.UpdateLast)
				_chart.RestoreView();
			// With auto-scroll the right edge is pinned to Maximum; the ViewPosition setter
			// repaints, so the scroll bar update below is skipped.
			if (KeepRight && ViewPosition != (Maximum - ViewSize))
			{
				ViewPosition = Maximum - ViewSize;
				return;
			}
			if (mode != DataChangedMode.UpdateLast && _chart.Created)
				_chart.BeginInvoke(new Action(_chart.UpdateScrollBar));
		}

		internal bool KeepRight => _chart.CurrentProfile?.AutoScroll == true;



		/// <summary>
		/// Updates labels on the axis
		/// </summary>
		public void AdjustLabels()
		{
			AdjustLabels(false);
		}

		/// <summary>
		/// Updates labels on the axis
		/// </summary>
		/// <param name="forcibly"></param>
		public void AdjustLabels(bool forcibly)
		{
			// Resetting the cache makes the comparison below fail, forcing a full rebuild.
			if (forcibly)
			{
				_oldPos = -1;
				_oldSize = -1;
				_oldAlign = -1;
			}
			// A view past Maximum is shifted left; if it still starts below 0, it starts at 0 and
			// shrinks to the bar count (at least 1). The fields are written directly, so no
			// repaint, event or profile update happens.
			if (ViewPosition + ViewSize > Maximum)
			{
				_viewPosition = Maximum - ViewSize;
				if (_viewPosition < 0)
				{
					_viewPosition = 0;
					_viewSize = Math.Max(1, MasterSeries?.Count ?? 0);
				}
			}

			if (MasterSeries != null && _chart.CurrentProfile.MasterSeries != null)
			{
				int viewSize = ViewSize;
				var contractInfo = _chart.CurrentProfile.MasterSeries.ContractInfo;
				// A barSize of 0 makes intervals count bars or elapsed minutes instead of bar
				// multiples.
				double barSize = _chart.State.Timeframe.Minutes;

				int align;

				if (_chart.CurrentProfile.TimeInterval != 0)
				{
					// A fixed TimeInterval in minutes becomes a bar count, e.g. 60 minutes on
					// 5-minute bars gives 12 bars.
					if (barSize == 0)
						viewSize = _chart.CurrentProfile.TimeInterval;
					else
						viewSize = (int)(_chart.CurrentProfile.TimeInterval / barSize);
				}
				else
				{
					double width = PhysicalWidth;
					// k is how many "HH:mm" labels with a 10-pixel gap fit across the width, e.g.
					// width 800 and text width 30 give k = 20, so ViewSize 200 gives an interval
					// of 10 bars.
					int k = (width > 1) ? Math.Max(1, (int)(width / (10 + TextRenderer.MeasureText(IntradayFormat, this.Font).Width))) : 1;
					if (k == 0) k = 1;
					viewSize = (int)Math.Round(1.0 * viewSize / k);
				}
				if (viewSize < 1) viewSize = 1;
				// Interval in minutes for timed bars, e.g. 10 bars of 5 minutes give 50.
				int diff = (int)(barSize > 0 ? viewSize * barSize : viewSize);
				TimeSpan sess = contractInfo != null ? contractInfo.StartTime : TimeSpan.Zero;
				// No alignment when session alignment is off, or for timed bars when the interval
				// does not exceed the minutes component of the session start.
				if (diff <= sess.Minutes && barSize > 0 || !_chart.CurrentProfile.StartSessionAligned)
					align = Unknown;
				else
				{
					//align on session start
					align = (int)sess.TotalMinutes;

					if (_chart.CurrentProfile.TimeInterval == 0 && barSize < 1440)
						//if series is not daily, make viewSize divider of daily amount of minutes
					{
						if (barSize > 0)
						{
							// Bars per day, e.g. 288 for 5-minute bars.
							int mdiv = (int)(1440 / barSize);
							if (!_chart.CurrentProfile.StartSessionAligned)
							{
								int hd = (int)Math.Ceiling(viewSize * barSize / 60);
								mdiv = (int)(60 * hd / barSize);
							}
							// Intervals longer than a day are rounded to whole days, e.g. 600 bars
							// with 288 per day become 576.
							if (viewSize > mdiv)
								viewSize = Math.Max(1, (int)Math.Round(1.0 * viewSize / mdiv)) * mdiv;
							else
							{
								// Otherwise the smallest divisor of the bars per day not below
								// round(mdiv/interval) is found, e.g. 288 and 10 give 29, then 32,
								// so the interval becomes 9 bars.
								int kdiv = Math.Max(1, (int)Math.Round(1.0 * mdiv / viewSize));
								for (; (mdiv % kdiv) != 0; kdiv++)
								{
								}
								viewSize = mdiv / kdiv;
							}
						}
						else
							align = Unknown;
					}
				}
				if (viewSize < 1) viewSize = 1;
				var big = Separator.Never;
				// Separators are chosen only for views over 50 bars, from the days per label; a
				// MaxValue timestamp counts as now.
				if (ViewSize > 50)
				{
					var dt1 = MasterSeries.GetTimestamp(ViewPosition);
					if (dt1 == DateTime.MaxValue)
						dt1 = DateTime.Now;
					var dt2 = MasterSeries.GetTimestamp(Math.Min(MasterSeries.Count - 1, ViewPosition + ViewSize));
					if (dt2 == DateTime.MaxValue)
						dt2 = DateTime.Now;
					var ts = dt2 - dt1;
					var lblDist = ts.TotalDays / (ViewSize / viewSize);
					if (lblDist > 100)
						big = Separator.Never;
					else if (lblDist > 15)
						big = Separator.Yearly;
					else if (lblDist > 2)
						big = Separator.Monthly;
					else if (lblDist > 0.5)
						big = Separator.Weekly;
					else
						big = Separator.Daily;
				}
				// For an unchanged view, existing labels are kept and only trailing labels are
				// appended.
				if (Interval == viewSize && _oldPos == ViewPosition && _oldSize == ViewSize
					&& _oldAlign == align && _currentBigSeparator == big)
				{
					CheckTrailLabels(align, barSize);
					return;
				}
				_currentBigSeparator = big;
				Interval = viewSize;
				Labels.Clear();
				DailySeparators.Clear();

				_oldSize = ViewSize;
				_oldPos = ViewPosition;
				_oldAlign = align;

				CheckTrailLabels(align, barSize);

			}
			else
			{
				Labels.Clear();
				DailySeparators.Clear();
			}
		}

		/// <summary>
		/// Aligned when the time of day is a whole number of intervals from align, e.g. align 570
		/// and 9 five-minute bars (45 minutes) accept 10:15 (615); an interval of 0 accepts all.
		/// </summary>
		bool isAligned(int interval, int align, double barSize, DateTime dt)
		{
			int m = (int)dt.TimeOfDay.TotalMinutes;
			if (barSize > 0)
				interval = (int)(interval * barSize);
			return interval == 0 || Math.Abs(m - align) % interval == 0;
		}

		void CheckTrailLabels(int align, double barSize)
		{
			//Check trailing labels
			var ms = MasterSeries;
			if (ms == null || ms.Count == 0)
				return;

			var big = _currentBigSeparator;

			int n = Math.Min(ms.Count, ViewPosition + ViewSize);
			int strt = ViewPosition;

			int end = n;
			int i;
			DateTime prev = DateTime.MinValue;
			// Label positions are relative to ViewPosition, so it is added back to continue one
			// interval after the last label.
			if (Labels.Count > 0)
			{
				var prevLbl = Labels[Labels.Count - 1];
				i = prevLbl.Position + Interval + ViewPosition;
				prev = prevLbl.Timestamp;
			}
			else
			{
				// With no labels yet, the start moves to the first aligned bar in the view, or
				// stays at ViewPosition if none is found.
				i = strt;
				if (align > Unknown)
					for (; i < end; i++)
					{
						if (i > Unknown && i <= ms.LastVisible)
						{
							var ip = ms.GetIndex(i);
							if (ip != null)
							{
								var tm = ip.Timestamp;
								if (isAligned(Interval, align, barSize, tm))
								{
									strt = i;
									break;
								}
							}
						}
					}
				if (i == end)
					i = strt;
			}


			int viewLast = ViewPosition + ViewSize;
			TimeSpan delta = TimeSpan.Zero;
			// When the view extends past the data, one extra interval is allowed so labels
			// continue into the empty margin.
			int a = viewLast > ms.Count ? Interval : 0;
			while (i < (end + a) && i <= viewLast)
			{
				if (strt <= i)
				{
					if (i > Unknown && i <= ms.LastVisible + a)
					{
						// Stops when extrapolating prev + delta would leave the DateTime range.
						if (DateTime.MaxValue - prev < delta || delta.Ticks < -prev.Ticks)
							break;

						//Starting position on pixels
						int n1 = i;
						bool dtChanged = false;
						// Positions past the last visible bar get a date extrapolated from the
						// previous label spacing.
						DateTime dt = prev + delta;
						if (i <= ms.LastVisible)
						{
							var ip = ms.GetIndex(n1);
							if (ip != null)
							{
								dt = ip.Timestamp;
								dtChanged = true;
							}
						}

						// An unaligned bar is replaced by the nearest aligned bar up to Interval -
						// 1 bars back, not before the start, and i moves with it.
						if (align > Unknown && !isAligned(Interval, align, barSize, dt))
							for (int k = 1; k < Interval; k++)
							{
								if (strt >= n1 - k)
									break;
								var ip = ms.GetIndex(n1 - k);
								if (ip == null)
									break;
								dt = ip.Timestamp;
								dtChanged = true;
								if (isAligned(Interval, align, barSize, dt))
								{
									n1 -= k;
									i = n1;
									break;
								}
							}

						int n2 = n1 - ViewPosition;
						// True when the interval spans more than 21600 minutes (15 days), which
						// switches to the monthly format.
						bool isMonth = barSize * Interval > 6 * 3600;
						if (DateTimeMode)
						{
							ChartProfile profile = _chart.CurrentProfile;
							// Only timestamps read from the series are converted; extrapolated
							// ones come from converted labels. A failed conversion ends label
							// building.
							if (profile != null && dtChanged && !profile.TryApplyTimeZone(ref dt))
								break;
							string fmt = barSize >= 1440 ? isMonth ? MonthlyFormat : DailyFormat : IntradayFormat;
							// Crossing the chosen boundary shows a date instead of a time and
							// records, relative to ViewPosition, the first bar after the previous
							// label where the boundary falls.
							if (isSeparate(prev, dt, big))
							{
								fmt = isMonth ? MonthlyFormat : DailyFormat;
								if (Labels.Count > 0)
								{
									/* find position for separator between two daily labels */
									var lastpos = Labels[Labels.Count - 1].Position;
									for (int k = lastpos; k <= n2 && (k + ViewPosition) < ms.Count; k++)
									{
										var k2 = ms.GetIndex(k + ViewPosition).Timestamp;
										if (profile != null && !profile.TryApplyTimeZone(ref k2))
											break;
										if (isSeparate(prev, k2, big))
										{
											DailySeparators.Add(k);
											break;
										}
									}
								}
							}
							else if (big != Separator.Daily && fmt == IntradayFormat)
								if (isSeparate(prev, dt, Separator.Daily))
									fmt = isMonth ? MonthlyFormat : DailyFormat;
							Labels.Add(new LabelX(this, n2, dt.ToString(fmt), dt));
						}
						else
							Labels.Add(new LabelX(this, n2, ((int)dt.ToOADate()).ToString(), dt));
						// The last spacing is kept for extrapolating past the data.
						delta = dt - prev;
						prev = dt;
					}
					// Untimed bars with alignment advance to the first bar at least Interval
					// minutes after the last label; otherwise the step is Interval bars.
					if (barSize == 0 && align > Unknown)
						for (; i < end; i++)
						{
							var ip = ms.GetIndex(i);
							if (ip == null)
								break;
							var el = ip.Timestamp - prev;
							if (el.TotalMinutes >= Interval)
								break;
						}
					else
						i += Interval;
				}
			}
		}

		bool isSeparate(DateTime prev, DateTime dt, Separator sep)
		{
			switch (sep)
			{
				case Separator.Yearly: return prev.Year != dt.Year;
				case Separator.Monthly: return prev.Month != dt.Month;
				// A new week is detected when the day of week goes down, e.g. Friday to Monday.
				case Separator.Weekly: return prev.DayOfWeek > dt.DayOfWeek;
				case Separator.Daily: return prev.DayOfYear != dt.DayOfYear;
				default: return false;
			}
		}

		/// <summary>
		/// Converts physical X pixel into position
		/// </summary>
		/// <param name="X"></param>
		/// <returns></returns>
		public int PixelsToPosition(int X)
		{
			// Measured from the working area's left edge and rounded to the nearest bar, e.g. 401
			// pixels into an 800-pixel width with ViewSize 200 gives ViewPosition + 100.
			return (int)Math.Round(1.0 * ViewSize * (X - _chart.WorkingArea.X) / _chart.WorkingArea.Width + ViewPosition);
		}

		/// <summary>
		/// Converts position into physical X pixel
		/// </summary>
		/// <param name="position"></param>
		/// <returns></returns>
		public float PositionToPixels(int position)
		{
			// Pixel 0 is the bar at ViewPosition; the working area's X offset is not added.
			return (float)((position - ViewPosition) * Scale);
		}

		/// <summary>
		/// Converts distance between X pixels to ViewPosition distance
		/// </summary>
		/// <param name="deltaX"></param>
		/// <returns></returns>
		public int PixelsToPositionDelta(float deltaX)
		{
			// Truncates toward zero, so drags shorter than one bar width give 0.
			return (int)(1.0 * ViewSize * deltaX / _chart.WorkingArea.Width);
		}

		public override Font Font
		{
			get
			{
				// Font and color both come from the current profile's grid settings.
				return (Font)_chart.CurrentProfile.Grid.LabelFont;
			}
		}

		public override Color FontColor
		{
			get
			{
				var number = (Color)_chart.CurrentProfile.Grid.LabelColor;
				return number;
			}
		}
		
		internal void WriteXml(XmlWriter xtw)
        {
            // Writes view attributes, the labels, then the master series inside one axis_x
            // element, closed in finally.
            xtw.WriteStartElement("axis_x");
            try
            {
                xtw.WriteAttributeString("ViewPosition", ViewPosition.ToString());
                xtw.WriteAttributeString("ViewSize", ViewSize.ToString());
                xtw.WriteAttributeString("Interval", Interval.ToString());
                xtw.WriteAttributeString("Maximum", Maximum.ToString());
                /* write lavels */
                xtw.WriteStartElement("labels");
                foreach (var lbl in Labels)
                    lbl.WriteXml(xtw);
                xtw.WriteEndElement();
                MasterSeries.WriteXml(xtw);
            }
            finally
            {
                xtw.WriteEndElement();
            }

        }

		/// <summary>
		/// Gets timestamp for specified position
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		public DateTime GetTimestamp(int p)
		{
			// Reads the timestamp through the master series index entry for that bar.
			return MasterSeries.GetIndex(p).Timestamp;
		}
	}
}
