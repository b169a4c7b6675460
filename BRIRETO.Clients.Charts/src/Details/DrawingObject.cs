/*
 * Base class for annotations placed on a chart area. Their geometry is two corners kept as index
 * positions and values, not pixels. The virtual Corners kind, with One and Two, drives the handles
 * in CornerList, the hit test in IsTouched, the bounds, MinY/MaxY and Inside. Drag takes a handle
 * index as returned by FindTouchedCorner, where -1 moves the whole object, and it can snap Y to
 * the axis step. Anchoring to a series is stored as SourceID and FeedValue so it can be resolved
 * again from the current profile, and several setters ask the owning chart to repaint.
 */
using Tools = BRIRETO.WinForms.Classes.Tools;
using BRIRETO.Clients.Charts;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Details.Lines;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Classes;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Security;
using System.Security.Permissions;
using BoolOnOffConverter = BRIRETO.Clients.WinForms.Classes.BoolOnOffConverter;

namespace BRIRETO.Clients.Charts.Details
{
	public class DrawingObject : IComparable<DrawingObject>
	{
		public object Tag;

		private bool _active;
		private bool _selected;

		/// <summary>
		/// Taken from the global annotation counter in the constructor and in Clone; stays 0 when
		/// no ChartConfig instance exists, and then Title shows no number.
		/// </summary>
		[XmlSerializable]
		[Browsable(false)]
		public int ID;

		/// <summary>
		/// Together with FeedValue, names the anchored series so AnchoredSeries can rebuild the
		/// reference after the cached one is dropped.
		/// </summary>
		[XmlSerializable]
		public int SourceID;

		private SeriesReference _anchoredSeries;

		private const int CornerSize = 6;

        [Browsable(false)]
        public bool AutoAnnotation => Tag is IAutoAnnotation;

        #region XML-serialize

        [XmlSerializable]
        [Browsable(false)]
        public DrawingObjectPoint Corner1 { get; set; } = new DrawingObjectPoint();

        [XmlSerializable]
        [Browsable(false)]
        public DrawingObjectPoint Corner2 { get; set; } = new DrawingObjectPoint();

        [XmlSerializable]
		public String FeedValue = "";

		private bool _locked;
		private string _tooltip;
		private Area _owner;
		private bool _autoZoom = true;

		#endregion

		protected DrawingObject()
		{
			if (ChartConfig.Instance != null) ID = ChartConfig.Instance.AnnotationCounter++;

			// Sets the design-time visibility of AnchoredSeries to match AnchorsRequired for this
			// runtime type.
			InitializeProperties();
		}

		[Browsable(false)]
		public virtual bool Active
		{
			get { return _active; }
			set
			{
				// Refresh and selection happen only once an owner is set; switching off does not
				// clear the chart's SelectedDrawingTool.
				if (_active != value)
				{
					_active = value;
					if (Owner != null)
					{
						RaiseRefresh();
						if (Active) Owner.Chart.SelectedDrawingTool = this;
					}
				}
			}
		}

		[Browsable(false)]
		public bool Selected
		{
			get { return _selected; }
			set
			{
				if (_selected != value)
				{
					_selected = value;
					RaiseRefresh();
				}
			}
		}

		/// <summary>
		/// Indicates that AnchoredSeries member is publically available for later configuring. Is not browsable in design mode by default.
		/// </summary>
		[Browsable(false)]
		protected internal virtual bool AnchorsRequired => false;

		[Browsable(false)]
		[Category("Data")]
		[DisplayName("Anchored Series")]
		[Description("Input data (historical series or another indicator) to which drawing object will be anchored.")]
		[XmlNTIgnore]
		public SeriesReference AnchoredSeries
		{
			get {
				// Drops the cached reference once it no longer matches SourceID and FeedValue.
				if (_anchoredSeries != null && (_anchoredSeries.TimeSeries.ID != SourceID || _anchoredSeries.DataSeries.YValueNames[_anchoredSeries.YIndex] != FeedValue))
				{
					_anchoredSeries = null;
				}
				// Falls back to looking the series up by SourceID in the current profile. The
				// found reference is returned but not cached, so each read repeats the lookup, and
				// Owner must be set on this path.
				if ( _anchoredSeries == null && Owner.Chart.CurrentProfile != null && SourceID > 0)
				{
					TimeSeriesBase tsb = Owner.Chart.CurrentProfile.FindID(SourceID);
					if (tsb != null)
					{
						return tsb.GetReference(FeedValue);
					}
				}
				return _anchoredSeries;
			}
			set
			{
				// Assigning null clears only the cache: SourceID and FeedValue keep their values,
				// so the getter resolves the same series again.
				SeriesReference oldValue = _anchoredSeries;

				_anchoredSeries = value;

				if (_anchoredSeries != null)
				{
					SourceID = _anchoredSeries.TimeSeries.ID;
					FeedValue = _anchoredSeries.DataSeries.YValueNames[_anchoredSeries.YIndex];

					if (Active) Owner?.Chart.InvalidateAll(true);
					// Passes the previous reference so corner values can be converted when the
					// axis type changed.
					AdjustCorners(oldValue);
				}
			}
		}


		[Browsable(false)]
		public AxisY AxisY
		{
			get
			{
				// Reads the cached field, not the AnchoredSeries getter, so an unresolved anchor
				// or a series without an area falls back to the owner area's axis.
				return _anchoredSeries?.DataSeries.AssignedArea == null ? Owner.AxisY : _anchoredSeries.DataSeries.AxisY;
			}
		}

		[XmlSerializable]
		[DisplayName("Locked")]
		public virtual bool Locked
		{
			get { return _locked; }
			set
			{
				if (_locked != value)
				{
					_locked = value;
					RaiseRefresh();
				}
			}
		}

		[Browsable(false)]
		public virtual string Title
		{
			get
			{
				string d = GetType().Name.ExpandCamelCasing();

				// e.g. ID 7 gives the expanded type name followed by " #7"; an ID of 0 or less
				// shows the name alone.
				return ID <= 0 ? d : string.Format("{0} #{1}", d, ID);
			}
		}

		[Browsable(false)]
		protected internal virtual string Tooltip
		{
			get { return _tooltip ?? Title; }
			set { _tooltip = value; }
		}

		public string FormatTimestamp(DateTime dt)
		{
			string format = "yyyy/MM/dd";

			// Daily timeframes show only the date; intraday ones add hours and minutes, after the
			// profile's time zone is applied.
			if (!Owner.Chart.State.Timeframe.IsDaily) format += " HH:mm";

			return Owner.Chart.CurrentProfile.ApplyTimeZone(dt).ToString(format);
		}

		[Browsable(false)]
		public virtual StoredColor BackColor { get { return new StoredColor(Color.Empty); } set { } }

		[Browsable(false)]
		public virtual Area Owner
		{
			get { return _owner; }
			set
			{
				_owner = value;
				Corner1.DrawingObject = this;
				Corner2.DrawingObject = this;
			}
		}

		protected void RaiseRefresh()
		{
			Owner?.Chart.InvalidateAll();
		}

		private void RaiseRefresh(bool refreshAxes)
		{
			Owner?.Chart.InvalidateAll(refreshAxes);
		}

		protected virtual CornerType Corners => CornerType.Line;

		protected virtual PointF One => Corner1.Physical;

		protected virtual PointF Two => Corner2.Physical;

		protected float ObjectWidth => Two.X - One.X;

		protected float Height => Two.Y - One.Y;

		/// <summary>
		/// Builds a 6x6 handle square centered on the point; e.g. (100, 50) gives a rectangle
		/// starting at (97, 47).
		/// </summary>
		protected RectangleF GetCorner(PointF pnt)
		{
			pnt.X -= 3;
			pnt.Y -= 3;

			return new RectangleF(pnt, new SizeF(6, 6));
		}

		[Browsable(false)]
		public virtual RectangleF[] CornerList
		{
			get
			{
				switch (Corners)
				{
					case CornerType.Line:
						return new [] { GetCorner(One), GetCorner(Two)};

					// Rectangle handles 2 and 3 are the derived corners (Two.X, One.Y) and (One.X,
					// Two.Y), in the order DragCorners expects.
					case CornerType.Rectangle:
						return new [] {
							GetCorner(One), GetCorner(Two),
							GetCorner(OffsetPoint(One, ObjectWidth, 0)),
							GetCorner(OffsetPoint(Two, -ObjectWidth, 0))};

					case CornerType.Point:
						return new[] {
							GetCorner(One)};

					default:
						return new RectangleF[] {};
				}
			}
		}

		protected static PointF OffsetPoint(PointF pnt, float deltaX, float deltaY)
		{
			return new PointF(pnt.X + deltaX, pnt.Y + deltaY);
		}

		protected internal virtual void Draw(Graphics g)
		{
			DrawCorners(g);
		}

		protected internal virtual bool OnScreen => true;

		protected void DrawCorners(Graphics g)
		{
			if (Active || Selected)
			{
				RectangleF[] corners = CornerList;

				if (corners != null)
				{
					// Handles of active objects are filled with the chart background and merely
					// selected ones with the profile's selection color; a dotted outline marks a
					// locked object.
					using (SolidBrush sb = new SolidBrush(Active ? Owner.Chart.BackColor : (Color)Owner.Chart.CurrentProfile.SelectionColor))
					{
						using (Pen p = new Pen(Owner.Chart.CurrentProfile.GridAxisColor))
						{
							if (Locked) p.DashStyle = DashStyle.Dot;
							
							for (int i = 0; i < corners.Length; i++)
							{
								RectangleF rect = corners[i];
								// Handles built from NaN coordinates are skipped instead of drawn.
								if (!double.IsNaN(rect.X) && !double.IsNaN(rect.Y) && !double.IsNaN(rect.Width) && !double.IsNaN(rect.Height))
								{
									g.FillRectangle(sb, rect);
									g.DrawRectangle(p, rect.X, rect.Y, rect.Width, rect.Height);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Get the bounds of this <see cref="DrawingObject"/>
		/// </summary>
		[Browsable(false)]
		public virtual RectangleF Bounds => GetBounds(One, Two);

		protected RectangleF GetBounds(PointF one, PointF two)
		{
			PointF one2 = one;
			// Point-like objects get a fixed 12x12 box centered on the first point; others get the
			// corner box padded 3 pixels per side, e.g. (10,20) and (4,30) give origin (1,17) and
			// size 12 by 16.
			if (Corners == CornerType.Point || Corners == CornerType.None)
			{
				return new RectangleF(one2.X - 6, one2.Y - 6, 12, 12);
			}

			PointF two2 = two;

			return new RectangleF(
				Math.Min(one2.X, two2.X) - 3,
				Math.Min(one2.Y, two2.Y) - 3,
				Math.Abs(two2.X - one2.X) + 6,
				Math.Abs(two2.Y - one2.Y) + 6);
		}

		[Browsable(false)]
		public virtual bool IsTouched(Point location)
		{
			// The bounds test comes first, which limits the infinite-line distance check in
			// IsLineTouched to the segment's padded box.
			if (Bounds.Contains(location))
			{
				switch (Corners)
				{
					case CornerType.None:
					case CornerType.Point:
					case CornerType.Rectangle:
						return true;

					case CornerType.Line:
						return IsLineTouched(location, One, Two, LineMode.Finite);
				}
			}
			
			return false;
		}

		/// <summary>
		/// Returns the index of the first handle containing the location, in CornerList order, or
		/// -1 when the object is inactive or no handle is hit.
		/// </summary>
		public int FindTouchedCorner(Point location)
		{
			if (Active)
			{
				RectangleF[] three = CornerList;

				if (three != null)
				{
					for (int i = 0; i < three.Length; i++)
					{
						if (three[i].Contains(location.X, location.Y)) return i;
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// Check whether the location is touched by an object
		/// </summary>
		/// <param name="location">Location to be checked</param>
		public static bool IsLineTouched(Point location, PointF pnt1, PointF pnt2, LineMode lineMode)
		{
			double distance;

			// check vertical line
			if (Math.Abs(pnt1.X - pnt2.X) < double.Epsilon)
				distance = Math.Abs(location.X - pnt1.X);

			// check horizontal line
			else if (Math.Abs(pnt1.Y - pnt2.Y) < double.Epsilon)
				distance = Math.Abs(location.Y - pnt1.Y);

			// check inclined line
			else
			{
				// Writes the line as a1*x + y + c1 = 0 and takes the point-to-line distance; e.g.
				// (0,0) to (10,10) gives a1 = -1 and c1 = 0, and location (5,7) lies
				// |-5+7|/sqrt(2), about 1.4 pixels, away.
				float a1 = (pnt2.Y - pnt1.Y) / (pnt1.X - pnt2.X);
				const int b1 = 1;
				float c1 = -(a1 * pnt1.X + pnt1.Y);

				distance = Math.Abs((a1 * location.X + b1 * location.Y + c1) / Math.Sqrt(a1 * a1 + b1 * b1));
			}

			// Anything within 3 pixels is a hit; in Ray mode a point on the far side of pnt1 from
			// pnt2 along X is rejected.
			if (distance < 3)
			{
				if (lineMode == LineMode.Ray)
				{
					if ((pnt1.X < pnt2.X && location.X < pnt1.X) || (pnt1.X > pnt2.X && location.X > pnt1.X))
						return false;
				}

				return true;
			}

			return false;
		}

		protected internal virtual void Drag(float deltaX, float deltaY, int touchedObjectCorner)
		{
			// deltaX is cut down to whole index steps before the corners move.
			DragCorners((int)deltaX, deltaY, touchedObjectCorner);

			if (Owner.Chart.CurrentProfile.SnapLines)
			{
				SnapLines();
			}

			Owner.Chart.Invalidate();
		}

		protected internal virtual void DragCorners(float deltaX, float deltaY, int touchedObjectCorner)
		{
			// Handle -1 moves both corners, and 0 or 1 moves one corner; 2 and 3, the rectangle's
			// derived corners, move the X of one corner and the Y of the other.
			int indexDelta = (int)deltaX;

			if (touchedObjectCorner == -1 || touchedObjectCorner == 0)
			{
				Corner1.IndexX += indexDelta;
				Corner1.Y -= deltaY;
			}

			if (touchedObjectCorner == -1 || touchedObjectCorner == 1)
			{
				Corner2.IndexX += indexDelta;
				Corner2.Y -= deltaY;
			}

			if (touchedObjectCorner == 3)
			{
				Corner1.IndexX += indexDelta;
				Corner2.Y -= deltaY;
			}
			if (touchedObjectCorner == 2)
			{
				Corner2.IndexX += indexDelta;
				Corner1.Y -= deltaY;
			}
		}

		private void AdjustCorners(SeriesReference oldAnchoredSeries)
		{
			// Only runs when both old and new anchors exist and their axis types differ. Y values
			// are mapped to client pixels on the old axis and back to values on the new one,
			// keeping the object's screen position.
			if (_anchoredSeries != null && oldAnchoredSeries != null && _anchoredSeries.DataSeries.AxisType != oldAnchoredSeries.DataSeries.AxisType)
			{
				Func<double, double> adjustY = (y) => _anchoredSeries.DataSeries.AxisY.PixelsToValue(oldAnchoredSeries.DataSeries.AxisY.ValueToClient(y));

				Corner1.Y = adjustY(Corner1.Y);
				if (!double.IsNaN(Corner2.Y))
				{
					Corner2.Y = adjustY(Corner2.Y);
				}

				if (Owner.Chart.CurrentProfile.SnapLines)
				{
					SnapLines();
				}
			}
		}

		private void SnapLines()
		{
			// Rounds Y to the nearest multiple of MinStep, e.g. step 0.25 turns 10.37 into 10.25;
			// a step of zero or less turns snapping off, and a NaN Corner2.Y is left alone.
			if (AxisY.MinStep > 0)
			{
				Corner1.Y = Math.Round(Corner1.Y / AxisY.MinStep) * AxisY.MinStep;

				if (!double.IsNaN(Corner2.Y))
				{
					Corner2.Y = Math.Round(Corner2.Y / AxisY.MinStep) * AxisY.MinStep;
				}
			}
		}

		[TypeConverter(typeof(BoolOnOffConverter))]
		[XmlSerializable]
		[Description("Check visibility in auto-zoom mode")]
		[Category("Appearance")]
		[DisplayName("Auto-Zoom")]
		public bool AutoZoom
		{
			get { return _autoZoom; }
			set
			{
				if (_autoZoom != value)
				{
					_autoZoom = value;
					RaiseRefresh();
				}
			}
		}

		public virtual void PlaceTo(Area area, int position, double value)
		{
			// Owner is set before Active so that activating makes this object the chart's selected
			// tool.
			Owner = area;
			area.DrawingObjects.Add(this);
			Active = true;
			// Both corners start at the same position and value, so a newly placed object has zero
			// extent.
			Corner2.IndexX = Corner1.IndexX = position;
			Corner2.Y = Corner1.Y = value;
			
			if (Owner.Chart.CurrentProfile.SnapLines)
			{
				SnapLines();
			}
		}

		protected internal virtual DrawingObject Clone()
		{
			var annotation = Tools.Clone(this);
			
			// The copy gets its own ID, so it does not share a number with the source.
			if (ChartConfig.Instance != null) annotation.ID = ChartConfig.Instance.AnnotationCounter++;

			return annotation;
		}

		public void BringToFront()
		{
			// List order sets stacking: BringToFront moves the object to the end of the owner's
			// list and SendToBack moves it to the start.
			Owner.DrawingObjects.Remove(this);
			Owner.DrawingObjects.Add(this);
			Owner.Chart.InvalidateAll();
		}
		
		public void SendToBack()
		{
			Owner.DrawingObjects.Remove(this);
			Owner.DrawingObjects.Insert(0, this);
			Owner.Chart.InvalidateAll();
		}

		public virtual bool Inside(int @from, int to)
		{
			switch (Corners)
			{
				case CornerType.Point:
					return
						@from <= Corner1.IndexX &&
						Corner1.IndexX <= to;

				// Tests the range against the corners' index span: either corner lies in the
				// range, or the range's start lies inside the span; e.g. corners 5 and 50 with
				// range 10 to 20 pass only the third test.
				case CornerType.Line:
				case CornerType.Rectangle:
					return
						(@from <= Corner1.IndexX && Corner1.IndexX <= to)
						|| (@from <= Corner2.IndexX && Corner2.IndexX <= to)
						|| (Corner1.IndexX <= @from && @from <= Corner2.IndexX)
						|| (Corner2.IndexX <= @from && @from <= Corner1.IndexX);

				default:
					return false;
			}
		}

		[Browsable(false)]
		public virtual double MinY
		{
			get
			{
				switch (Corners)
				{
					case CornerType.Point:
						return Corner1.Y;

					case CornerType.Line:
					case CornerType.Rectangle:
						return Math.Min(Corner1.Y, Corner2.Y);

					default:
						return double.NaN;
				}
			}
		}

		[Browsable(false)]
		public virtual double MaxY
		{
			get
			{
				switch (Corners)
				{
					case CornerType.Point:
						return Corner1.Y;

					case CornerType.Line:
					case CornerType.Rectangle:
						return Math.Max(Corner1.Y, Corner2.Y);

					default:
						return double.NaN;
				}
			}
		}

		public void Delete()
		{
			// Does nothing without an owner chart; a selected tool is cleared before the object is
			// removed.
			if (Owner?.Chart != null)
			{
				if (Owner.Chart.SelectedDrawingTool == this) Owner.Chart.SelectedDrawingTool = null;
				Owner.DrawingObjects.Remove(this);
				Owner.Chart.InvalidateAll();
			}
		}

		public virtual bool Edit()
		{
			return false;
		}

		protected internal virtual void DetachPoints()
		{
			Corner1.DetachIndexPoint();
			Corner2.DetachIndexPoint();
		}

		protected internal bool IsValidPoint(PointF point)
		{
			return !float.IsNaN(point.X) && !float.IsNaN(point.Y);
		}

		public int CompareTo(DrawingObject other)
		{
			// Delegates to a shared DrawingObjectComparer, which compares Corner1.X only.
			return Singleton<DrawingObjectComparer>.Instance.Compare(this, other);
		}

		#region Initialize properties stuff
		private void InitializeProperties()
		{
			// The permission is asserted only for this block and reverted in finally, even if
			// reflection throws.
			new ReflectionPermission(PermissionState.Unrestricted).Assert();
			try
			{
				Type browsableAttribute = typeof(BrowsableAttribute);

				PropertyDescriptor pd = TypeDescriptor.GetProperties(GetType())["AnchoredSeries"];

				var field = browsableAttribute.GetField
				(
					"browsable",
					System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance
				);
				if (field == null)
				{
					return;
				}

				// Overwrites the private value inside the Browsable attribute of the
				// AnchoredSeries descriptor with AnchorsRequired; if that field is not found, the
				// attribute stays as it is.
				field.SetValue(pd.Attributes[browsableAttribute], AnchorsRequired);
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		#endregion
	}

	public class DrawingObjectComparer : IComparer<DrawingObject>
	{
		public int Compare(DrawingObject x, DrawingObject y)
		{
			return x.Corner1.X.CompareTo(y.Corner1.X);
		}
	}
}
