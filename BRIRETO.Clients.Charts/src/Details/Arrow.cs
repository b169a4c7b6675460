/*
 * Draws a filled, outlined arrow between the object's two corner points, with optional text along
 * it. Draw measures the pixel distance from One to Two. It uses a plain bar when the arrow is
 * shorter than twice its width, and otherwise the style-specific outline from GetFigure. It then
 * hands the points to DrawFigure, which translates and rotates the Graphics so every figure can be
 * built along the positive X axis starting at the origin. The border properties read and write the
 * shared BorderLineStyle, whose Pen outlines the figure. The fill alpha comes from the
 * Transparency percentage.
 */
namespace BRIRETO.Clients.Charts.Details
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Xml.Serialization;
	using BRIRETO.Clients.Charts.Custom.Colors;
	using BRIRETO.Clients.Charts.Details.Lines;
	using BRIRETO.Utils;

	public class Arrow : CAText
	{
		/// <summary>
		/// Shared by the three border properties and used as the outline pen in DrawFigure, so
		/// changing any of them changes the drawn border.
		/// </summary>
		public LineProperties BorderLineStyle = new LineProperties();
		private ArrowStyle _ArrowStyle = ArrowStyle.Tailed;
		private StoredColor _BodyColor = System.Drawing.Color.Yellow;
		private int _Transparency;
		private float _Size = 5f;

		public Arrow()
			: base()
		{
			// Clears the text inherited from CAText so a new arrow starts without a label.
			Text = string.Empty;
		}

		[XmlSerializable]
		[Editor(typeof(LineWidthEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(LineWidthConverter))]
		[Category("Border Line")]
		[DisplayName("Width")]
		public int BorderWidth
		{
			get
			{
				return BorderLineStyle.Width;
			}

			// Raises a refresh on every assignment, even when the width is unchanged.
			set
			{
				BorderLineStyle.Width = value;
				RaiseRefresh();
			}
		}

		[XmlSerializable]
		[Editor(typeof(LineStyleEditor), typeof(UITypeEditor))]
		[Category("Border Line")]
		[DisplayName("Style")]
		[TypeConverter(typeof(DashStyleConverter))]
		public DashStyle BorderDashStyle
		{
			get
			{
				return BorderLineStyle.Style;
			}

			set
			{
				BorderLineStyle.Style = value;
				RaiseRefresh();
			}
		}

		[XmlSerializable]
		[Category("Border Line")]
		[DisplayName("Border color")]
		public StoredColor BorderColor
		{
			get
			{
				return BorderLineStyle.Color;
			}

			set
			{
				BorderLineStyle.Color = value;
				RaiseRefresh();
			}
		}

		[Category("Appearance")]
		[DisplayName("Style")]
		[XmlSerializable]
		public ArrowStyle ArrowStyle
		{
			get
			{
				return _ArrowStyle;
			}

			set
			{
				if (_ArrowStyle != value)
				{
					_ArrowStyle = value;
					RaiseRefresh();
				}
			}
		}

		[Category("Appearance")]
		[DisplayName("Background")]
		[XmlSerializable]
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
				// Values outside 0–100 are dropped silently, so the previous transparency stays in
				// effect.
				if (_Transparency != value && value >= 0 && value <= 100)
				{
					_Transparency = value;
					RaiseRefresh();
				}
			}
		}

		/// <summary>
		/// Maps 0–100 % transparency onto alpha, truncating: Transparency 50 gives (int)(50 * 2.55)
		/// = 127, and 100 gives 0.
		/// </summary>
		private int BackgroundAlpha => (int)((100 - Transparency) * 2.55);

		private Color TransparentBackColor => System.Drawing.Color.FromArgb(BackgroundAlpha, BackColor);

		/// <summary>
		/// Overrides CAText.Edit so no in-place TextBox is opened for an arrow.
		/// </summary>
		public override bool Edit()
		{
			// Edit Text is not supported
			return false;
		}

		[Category("Appearance")]
		[DisplayName("Size")]
		[XmlSerializable]
		public float ArrowSize
		{
			get
			{
				return _Size;
			}

			set
			{
				if (_Size != value)
				{
					_Size = value;
					RaiseRefresh();
				}
			}
		}

		protected internal override string Tooltip
		{
			get
			{
				// Adds both endpoints' timestamps and Y values, to four decimals, after the base
				// tooltip, which already carries the text when there is any.
				return base.Tooltip + string.Format("\n{0}: {1:f4}\n{2}: {3:f4}\n", FormatTimestamp(Corner1.IndexPoint.Timestamp), Corner1.Y, FormatTimestamp(Corner2.IndexPoint.Timestamp), Corner2.Y);
			}

			set
			{
				base.Tooltip = value;
			}
		}

		protected override CornerType Corners => CornerType.Line;

		protected internal override bool OnScreen
		{
			get
			{
				if (Owner != null)
				{
					// The arrow counts as visible only while it is attached to an area and its
					// bounds overlap that area's client bounds.
					return Owner.ClientBounds.IntersectsWith(Bounds);
				}

				return false;
			}
		}

		protected internal override void Draw(Graphics g)
		{
			PointF one = One;
			PointF two = Two;
			PointF[] figure = new PointF[0];
			// The arrow body is twice ArrowSize thick, so the default size of 5 gives a figure 10
			// px wide.
			float arrowWidth = ArrowSize * 2;
			float len = (float)Math.Sqrt(((two.X - one.X) * (two.X - one.X)) + ((two.Y - one.Y) * (two.Y - one.Y)));

			// A zero-length arrow draws no figure, but its corner handles are still drawn below.
			if (len > 0)
			{
				// With width 10, a 15 px arrow gets the rectangle from (0,-5) to (15,5); the
				// GetFigure shapes need at least 2 × width so their head and tail don't overlap.
				if (len < (2 * arrowWidth))
				{
					figure = new PointF[4];
					figure[0] = new PointF(0, -arrowWidth / 2);
					figure[1] = new PointF(0, arrowWidth / 2);
					figure[2] = new PointF(len, arrowWidth / 2);
					figure[3] = new PointF(len, -arrowWidth / 2);
				}
				else
				{
					figure = GetFigure(arrowWidth, len);
				}

				// Direction of One→Two in degrees; rotating by it turns the figure built along +X
				// to point at Two.
				double deg = Math.Atan2(two.Y - one.Y, two.X - one.X) * 180.0 / Math.PI;
				DrawFigure(g, one, figure, deg, Text, Font);
			}

			DrawCorners(g);
		}

		protected PointF DrawFigure(Graphics g, PointF one, PointF[] pnts, double angle, string text, Font font)
		{
			// The caller's transform is saved here and restored in finally, so translate, rotate
			// and the text flip never leak to later drawing.
			Matrix m = g.Transform;
			try
			{
				g.TranslateTransform(one.X, one.Y);
				g.RotateTransform((float)angle);

				using (SolidBrush brush = new SolidBrush(TransparentBackColor))
				{
					// Fill polygon to screen.
					g.FillPolygon(brush, pnts);
				}

				g.DrawPolygon(BorderLineStyle.Pen, pnts);

				if (!string.IsNullOrEmpty(text))
				{
					float addWidth = 0;
					// Non-Simple styles have a head or tail reaching 2 × ArrowSize from the start,
					// so the text is pushed past it.
					if (ArrowStyle != ArrowStyle.Simple)
					{
						addWidth = 2 * ArrowSize;
					}

					SizeF size = g.MeasureString(text, font);
					using (SolidBrush brush = new SolidBrush(Color))
					{
						// Beyond ±90° the text would read upside down. The 180° flip with a
						// negated X places the text on the same stretch of the shaft, now upright.
						if (Math.Abs(angle) > 90)
						{
							g.ScaleTransform(-1, -1);
							g.DrawString(text, font, brush, -2 - addWidth - size.Width, -size.Height / 2);
						}
						else
						{
							using (StringFormat format = new StringFormat(StringFormatFlags.NoClip))
							{
								// NoClip lets text spill past the layout rectangle instead of
								// being cut off.
								g.DrawString(text, font, brush, new RectangleF(2 + addWidth, -size.Height / 2, size.Width + 4, size.Height), format);
							}
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
				g.Transform = m;
			}

			return one;
		}

		/// <summary>
		/// Builds the outline along +X from 0 to len, centred on y = 0, with a shaft ±Size/2 thick
		/// and heads reaching ±Size. For Size 10 and len 50, Simple gives a shaft from x 0 to 40
		/// and a head tipped at (50,0). DoubleArrow adds a head pointing back to (0,0). Tailed
		/// notches the start at (Size,0) with tail corners at ±2·Size/3.
		/// </summary>
		protected PointF[] GetFigure(float Size, float len)
		{
			switch (ArrowStyle)
			{
				case ArrowStyle.Simple:
					{
						PointF[] result = new PointF[7];
						result[0] = new PointF(0, -Size / 2);
						result[1] = new PointF(0, Size / 2);
						result[2] = new PointF(len - Size, Size / 2);
						result[3] = new PointF(len - Size, Size);
						result[4] = new PointF(len, 0);
						result[5] = new PointF(len - Size, -Size);
						result[6] = new PointF(len - Size, -Size / 2);
						return result;
					}

				case ArrowStyle.DoubleArrow:
					{
						PointF[] result = new PointF[10];
						result[0] = new PointF(0, 0);
						result[1] = new PointF(Size, Size);
						result[2] = new PointF(Size, Size / 2);
						result[3] = new PointF(len - Size, Size / 2);
						result[4] = new PointF(len - Size, Size);
						result[5] = new PointF(len, 0);
						result[6] = new PointF(len - Size, -Size);
						result[7] = new PointF(len - Size, -Size / 2);
						result[8] = new PointF(Size, -Size / 2);
						result[9] = new PointF(Size, -Size);
						return result;
					}

				case ArrowStyle.Tailed:
					{
						PointF[] result = new PointF[8];
						result[0] = new PointF(Size, 0);
						result[1] = new PointF(0, 2 * Size / 3);
						result[2] = new PointF(len - Size, Size / 2);
						result[3] = new PointF(len - Size, Size);
						result[4] = new PointF(len, 0);
						result[5] = new PointF(len - Size, -Size);
						result[6] = new PointF(len - Size, -Size / 2);
						result[7] = new PointF(0, -2 * Size / 3);
						return result;
					}

				default:
					// An unrecognised style yields no points.
					return new PointF[] { };
			}
		}
	}
}
