/*
 * A callout box with text and an arrow line pointing from the box to an anchor point. The box is a
 * rectangle, ellipse or rounded rectangle, or just an underline for SimpleLine. The AnchorPoint
 * getter starts the anchor at the middle of the corners' index range and, when the anchored series
 * has a data point there, snaps its Y to that series value. Draw fills the shape, removes it from
 * the clip so the arrow line stops at the shape's edge, and then clips the text to the shape. Both
 * regions are disposed and the clip is restored afterwards. The anchor appears as an extra handle
 * that Drag moves only along the index axis.
 */
namespace BRIRETO.Clients.Charts.Details
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using BRIRETO.Clients.Charts.Custom.Colors;
	using BRIRETO.Clients.Charts.Details.Lines;

	public class Callout : CAText
	{
		/// <summary>
		/// This field is what gets serialized for the border; LineWidth, DashStyle and BorderColor
		/// only forward to it.
		/// </summary>
		[XmlSerializable]
		public LineProperties BorderStyle = new LineProperties();
		private CalloutStyle _CalloutStyle = CalloutStyle.Ellipse;
		private DrawingObjectPoint _AnchorPoint = new DrawingObjectPoint();
		private StoredColor _BodyColor = System.Drawing.Color.Yellow;
		private int _Transparency;

		[Editor(typeof(LineWidthEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(LineWidthConverter))]
		[Category("Border Line")]
		[DisplayName("Width")]
		public int LineWidth
		{
			get
			{
				return BorderStyle.Width;
			}

			set
			{
				BorderStyle.Width = value;
				RaiseRefresh();
			}
		}

		[Editor(typeof(LineStyleEditor), typeof(UITypeEditor))]
		[Category("Border Line")]
		[DisplayName("Style")]
		[TypeConverter(typeof(DashStyleConverter))]
		public DashStyle DashStyle
		{
			get
			{
				return BorderStyle.Style;
			}

			set
			{
				BorderStyle.Style = value;
				RaiseRefresh();
			}
		}

		[Category("Border Line")]
		public Color BorderColor
		{
			get
			{
				return BorderStyle.Color;
			}

			set
			{
				BorderStyle.Color = value;
				RaiseRefresh();
			}
		}

		[Category("Appearance")]
		[DisplayName("Style")]
		[XmlSerializable]
		[TypeConverter(typeof(CalloutStyleConverter))]
		public CalloutStyle CalloutStyle
		{
			get
			{
				return _CalloutStyle;
			}

			set
			{
				// BorderLine and Perspective are stored as Rectangle, and Cloud as Ellipse. The
				// setter then raises a refresh even when the value is unchanged.
				if (value == CalloutStyle.BorderLine)
				{
					value = CalloutStyle.Rectangle;
				}

				if (value == CalloutStyle.Cloud)
				{
					value = CalloutStyle.Ellipse;
				}

				if (value == CalloutStyle.Perspective)
				{
					value = CalloutStyle.Rectangle;
				}

				_CalloutStyle = value;
				RaiseRefresh();
			}
		}

		[Browsable(false)]
		[XmlSerializable]
		public DrawingObjectPoint AnchorPoint
		{
			get
			{
				// The anchor is only resolved once Corner1 is bound to a drawing object and the
				// callout belongs to an area; otherwise the stored point is returned as is.
				if (Corner1.DrawingObject != null && Owner != null)
				{
					if (_AnchorPoint.IsUndefined && AnchoredSeries != null)
					{
						if (_AnchorPoint.X == DateTime.MaxValue || _AnchorPoint.IndexPoint == null)
						{
							// An anchor without a position is placed midway between the corners,
							// e.g. indexes 10 and 20 give 15.
							_AnchorPoint.IndexX = (Corner1.IndexX + Corner2.IndexX) / 2;
						}
					}

					// If the series has a data point at the anchor index, the anchor's Y is
					// replaced with that point's value in the series' Y column, so the arrow tip
					// follows the data.
					var dataPoint = AnchoredSeries?.DataSeries.Find(_AnchorPoint.IndexX, true);

					if (dataPoint != null)
					{
						_AnchorPoint.Y = (float)AnchoredSeries.DataSeries[dataPoint.LocalX][AnchoredSeries.YIndex];
					}
				}

				return _AnchorPoint;
			}

			set
			{
				if (_AnchorPoint != value)
				{
					_AnchorPoint = value;
					RaiseRefresh();
				}
			}
		}

		public override Area Owner
		{
			get => base.Owner;
			set
			{
				base.Owner = value;
				// Links the anchor point back to this callout each time it is attached to an area.
				_AnchorPoint.DrawingObject = this;
			}
		}

		private PointF PhysicalAnchorPoint => AnchorPoint.Physical;

		[XmlSerializable]
		[Category("Appearance")]
		[DisplayName("Background")]
		[Browsable(true)]
		public override StoredColor BackColor
		{
			get
			{
				return _BodyColor;
			}

			set
			{
				if (_BodyColor != value)
				{
					_BodyColor = value;
					RaiseRefresh();
				}
			}
		}

		[Category("Appearance")]
		[DisplayName("Transparency, %")]
		[XmlSerializable]
		public int Transparency
		{
			get
			{
				return _Transparency;
			}

			set
			{
				if (_Transparency != value && value >= 0 && value <= 100)
				{
					_Transparency = value;
					RaiseRefresh();
				}
			}
		}

		/// <summary>
		/// Same mapping as Arrow: Transparency 50 gives alpha 127.
		/// </summary>
		private int BackgroundAlpha => (int)((100 - Transparency) * 2.55);

		private Color TransparentBackColor => System.Drawing.Color.FromArgb(BackgroundAlpha, BackColor);

		protected internal override void Draw(Graphics g)
		{
			// The arrow line ends at the box centre by default; SimpleLine moves it to an end of
			// the underline.
			PointF anchor = new PointF((One.X + Two.X) / 2, (One.Y + Two.Y) / 2);

			// The clip is captured so it can be restored and disposed in finally. An early return
			// below therefore restores it but also skips DrawCorners.
			Region clip = g.Clip;
			Region newClip = null;
			Region region = null;
			try
			{
				newClip = clip.Clone();
				RectangleF rect = new RectangleF(Math.Min(One.X, Two.X), Math.Min(One.Y, Two.Y), Math.Abs(ObjectWidth), Math.Abs(Height));

				if (double.IsNaN(rect.Width) || double.IsNaN(rect.Height))
				{
					return;
				}

				if (double.IsInfinity(rect.Width) || double.IsInfinity(rect.Height))
				{
					return;
				}

				using (SolidBrush brush = new SolidBrush(TransparentBackColor))
				{
					switch (CalloutStyle)
					{
						case CalloutStyle.Rectangle:
						case CalloutStyle.BorderLine:
							g.FillRectangle(brush, rect);
							g.DrawRectangle(BorderStyle.Pen, rect.X, rect.Y, rect.Width, rect.Height);
							region = new Region(rect);
							// Removing the shape from the arrow's clip keeps the line from being
							// painted across the filled box.
							newClip.Exclude(rect);
							break;
						case CalloutStyle.Ellipse:
						case CalloutStyle.Cloud:
							g.FillEllipse(brush, rect);
							g.DrawEllipse(BorderStyle.Pen, rect);
							using (GraphicsPath path = new GraphicsPath())
							{
								path.AddEllipse(rect);
								region = new Region(path);
								newClip.Exclude(path);
							}
							break;
						case CalloutStyle.RoundedRectangle:
							PointF[] points = GetRoundedRectangle(rect);
							// A closed curve with low tension through the eight points gives only
							// slightly rounded corners. Its clip region is still the full
							// rectangle.
							g.FillClosedCurve(brush, points, FillMode.Alternate, 0.1f);
							g.DrawClosedCurve(BorderStyle.Pen, points, 0.1f, FillMode.Alternate);
							region = new Region(rect);
							newClip.Exclude(rect);
							break;
						case CalloutStyle.SimpleLine:
							{
								// SimpleLine draws no box, only a line under the text, so region
								// stays null and the text is not clipped to a shape.
								RectangleF textRect = TextRect(g);
								PointF bottomLeft = new PointF(textRect.Left, textRect.Bottom);
								PointF bottomRight = new PointF(textRect.Right, textRect.Bottom);

								// Select the closest point in the text bottom line to draw line to
								anchor = bottomRight.X < PhysicalAnchorPoint.X ? bottomRight : bottomLeft;

								g.DrawLine(BorderStyle.Pen, bottomLeft, bottomRight);
							}

							break;
					}
				}

				g.Clip = newClip;
				// Works on a copy of the border pen so the arrow cap is not applied to the shared
				// BorderStyle pen. The line starts at the anchor, so the arrowhead points at it.
				using (Pen arrow = BorderStyle.Pen.Clone() as Pen)
				{
					arrow.StartCap = LineCap.ArrowAnchor;
					g.DrawLine(arrow, PhysicalAnchorPoint, anchor);
				}

				if (region != null)
				{
					g.Clip = region;
				}

				base.Draw(g);
			}
			finally
			{
				g.Clip = clip;
				clip.Dispose();
				newClip?.Dispose();
				region?.Dispose();
			}

			DrawCorners(g);
		}

		/// <summary>
		/// Cuts each corner by min(10, a quarter of the longer side): 100×40 gives 10 and 24×12
		/// gives 6, so small boxes keep a visible straight edge.
		/// </summary>
		private PointF[] GetRoundedRectangle(RectangleF Bounds)
		{
			PointF[] result = new PointF[8];
			float offset = Math.Min(10, Math.Max(Bounds.Width, Bounds.Height) / 4);

			result[0] = new PointF(Bounds.Left + offset, Bounds.Top);
			result[1] = new PointF(Bounds.Right - offset, Bounds.Top);
			result[2] = new PointF(Bounds.Right, Bounds.Top + offset);
			result[3] = new PointF(Bounds.Right, Bounds.Bottom - offset);
			result[4] = new PointF(Bounds.Right - offset, Bounds.Bottom);
			result[5] = new PointF(Bounds.Left + offset, Bounds.Bottom);
			result[6] = new PointF(Bounds.Left, Bounds.Bottom - offset);
			result[7] = new PointF(Bounds.Left, Bounds.Top + offset);

			return result;
		}

		public override RectangleF[] CornerList
		{
			get
			{
				RectangleF[] result = base.CornerList;
				Array.Resize(ref result, result.Length + 1);
				// The anchor handle is appended last, after the base corner handles.
				result[result.Length - 1] = GetCorner(PhysicalAnchorPoint);
				return result;
			}
		}

		public override bool IsTouched(Point Location)
		{
			if (base.IsTouched(Location))
			{
				return true;
			}

			// Touching the anchor handle counts as touching the callout, even outside its body.
			return GetCorner(PhysicalAnchorPoint).Contains(Location.X, Location.Y);
		}

		protected internal override void Drag(float deltaX, float deltaY, int _TouchedObjectCorner)
		{
			// Corner 4 is treated as the anchor. It moves by deltaX truncated to int, and deltaY
			// is not applied because Y is taken from the series.
			if (_TouchedObjectCorner == 4)
			{
				_AnchorPoint.IndexX += (int)deltaX;
				RaiseRefresh();
			}
			else
			{
				base.Drag(deltaX, deltaY, _TouchedObjectCorner);
			}
		}

		protected internal override bool AnchorsRequired => true;

		protected override Rectangle EditBounds
		{
			get
			{
				Rectangle rect = base.EditBounds;
				// Shrinks the edit box to the rectangle inscribed at 45° in an ellipse of these
				// bounds. A 200×100 box becomes about 141×70, centred, for every style.
				double xMove = rect.Width * (1 - Math.Cos(Math.PI / 4)) / 2;
				double yMove = rect.Height * (1 - Math.Sin(Math.PI / 4)) / 2;
				return new Rectangle((int)(rect.X + xMove), (int)(rect.Y + yMove), (int)(rect.Width - (xMove * 2)), (int)(rect.Height - (yMove * 2)));
			}
		}

		protected internal override void DetachPoints()
		{
			base.DetachPoints();
			// The anchor's index binding is released along with the corners'.
			_AnchorPoint.DetachIndexPoint();
		}

		public override void PlaceTo(Area area, int position, double value)
		{
			// A fresh anchor point is created before placement so a reused callout does not keep
			// the previous anchor's position.
			_AnchorPoint = new DrawingObjectPoint();
			base.PlaceTo(area, position, value);
		}
	}
}
