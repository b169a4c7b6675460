/*
 * A drawing object that paints its Text inside its bounds with the chosen font, colour and
 * alignment, and lets the user edit the text in place. Edit overlays a temporary TextBox on the
 * chart and commits its contents when the box loses focus. The chart's CaptureFocus flag is
 * switched off while the box is open and back on when it closes. PlaceTo sizes the second corner
 * from the measured text. The alignment, font, colour and text setters raise a refresh only when
 * the value changes. Subclasses reuse Text, Font, Color and Tooltip and override Draw, TextRect or
 * EditBounds.
 */
namespace BRIRETO.Clients.Charts.Details
{
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Windows.Forms.VisualStyles;
	using System.Xml.Serialization;
	using BRIRETO.Api.Values;
	using BRIRETO.Clients.Charts.Custom.Colors;

	public class CAText : DrawingObject
	{
		private VerticalAlignment _VerticalAlignment = VerticalAlignment.Center;
		private HorizontalAlignment _HorizontalAlignment = HorizontalAlignment.Center;
		private StoredFont _Font = new StoredFont();
		private StoredColor _Color = new StoredColor(System.Drawing.Color.Black);
		private string _Text = "Some Text";

		public CAText()
		{
		}

		[Category("Alignment")]
		[XmlSerializable]
		[DisplayName("Vertical")]
		public VerticalAlignment VerticalAlignment
		{
			get => _VerticalAlignment;
			set
			{
				if (_VerticalAlignment != value)
				{
					_VerticalAlignment = value;
					RaiseRefresh();
				}
			}
		}

		[Category("Alignment")]
		[XmlSerializable]
		[DisplayName("Horizontal")]
		public HorizontalAlignment HorizontalAlignment
		{
			get
			{
				return _HorizontalAlignment;
			}

			set
			{
				if (_HorizontalAlignment != value)
				{
					_HorizontalAlignment = value;
					RaiseRefresh();
				}
			}
		}

		protected internal override string Tooltip
		{
			get
			{
				string result = base.Tooltip;

				// The text goes on its own line after the base tooltip, and only when it is
				// non-empty.
				if (!string.IsNullOrEmpty(Text))
				{
					result += "\n" + Text;
				}

				return result;
			}

			set
			{
				base.Tooltip = value;
			}
		}

		protected internal override bool OnScreen
		{
			get
			{
				if (Owner != null)
				{
					return Owner.ClientBounds.IntersectsWith(Bounds);
				}

				return false;
			}
		}

		/// <summary>
		/// After the base placement, moves Corner2 by the measured text size, converted from pixels
		/// into axis position and value deltas, so a new object starts just large enough for its
		/// text.
		/// </summary>
		public override void PlaceTo(Area area, int position, double value)
		{
			base.PlaceTo(area, position, value);
			Size sz = TextRenderer.MeasureText(Text, Font);
			Corner2.IndexX = position + area.Chart.AxisX.PixelsToPositionDelta(sz.Width);
			Corner2.Y = value - this.AxisY.PixelsToValueDelta(sz.Height);
		}

		protected override CornerType Corners => CornerType.Rectangle;

		[Category("Appearance")]
		[XmlSerializable]
		public StoredFont Font
		{
			get
			{
				return _Font;
			}

			set
			{
				// The change check compares after converting the new value to Font.
				if (_Font != (Font)value)
				{
					_Font = value;
					RaiseRefresh();
				}
			}
		}

		[Category("Appearance")]
		[XmlSerializable]
		public StoredColor Color
		{
			get
			{
				return _Color;
			}

			set
			{
				if (_Color != value)
				{
					_Color = value;
					RaiseRefresh();
				}
			}
		}

		[Category("Appearance")]
		[XmlSerializable]
		public string Text
		{
			get
			{
				return _Text;
			}

			set
			{
				if (_Text != value)
				{
					_Text = value;
					RaiseRefresh();
				}
			}
		}

		/// <summary>
		/// Text area used by Draw; the default is the whole bounds, and Callout also calls it to
		/// find the text's bottom edge.
		/// </summary>
		protected virtual RectangleF TextRect(Graphics g)
		{
			return Bounds;
		}

		protected internal override void Draw(Graphics g)
		{
			RectangleF rcText = TextRect(g);
			// NaN bounds skip both the text and the base drawing.
			if (float.IsNaN(rcText.Width) || float.IsNaN(rcText.Height))
			{
				return;
			}

			// Starts centred both ways; the switches below override only Left/Right and
			// Top/Bottom, so any other value stays centred.
			using (SolidBrush brush = new SolidBrush(Color))
			using (StringFormat align = new StringFormat() { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center })
			{

				switch (HorizontalAlignment)
				{
					case HorizontalAlignment.Left:
						align.Alignment = StringAlignment.Near;
						break;
					case HorizontalAlignment.Right:
						align.Alignment = StringAlignment.Far;
						break;
				}

				switch (VerticalAlignment)
				{
					case VerticalAlignment.Top:
						align.LineAlignment = StringAlignment.Near;
						break;
					case VerticalAlignment.Bottom:
						align.LineAlignment = StringAlignment.Far;
						break;
				}

				g.DrawString(Text, Font, brush, rcText, align);
			}

			base.Draw(g);
		}

		/// <summary>
		/// Shifts the float Bounds by the chart working area's origin plus one pixel and truncates
		/// them to ints for positioning the TextBox on the chart control.
		/// </summary>
		protected virtual Rectangle EditBounds => new Rectangle(1 + Owner.Chart.WorkingArea.X + (int)Bounds.X, 1 + Owner.Chart.WorkingArea.Y + (int)Bounds.Y, (int)Bounds.Width, (int)Bounds.Height);

		public override bool Edit()
		{
			// Returns false while CaptureFocus is off, which is the case while another edit box
			// from this method is still open.
			if (!Owner.Chart.CaptureFocus)
			{
				return false;
			}

			TextBox tb = new TextBox() { Text = Text, Multiline = true, Parent = Owner.Chart, Bounds = EditBounds };

			// Losing focus commits the box's text, detaches the box and restores CaptureFocus.
			// Dispose is queued with BeginInvoke so it runs after this event handler has returned.
			tb.Leave += (sender, e) =>
			{
				Text = tb.Text;
				tb.Visible = false;
				tb.Parent = null;
				Owner.Chart.CaptureFocus = true;
				Owner.Chart.BeginInvoke((MethodInvoker)tb.Dispose);
			};

			tb.KeyDown += (sender, e) =>
			{
				// Return only moves focus to the chart, which fires Leave and commits. Because of
				// this, Enter cannot add a line break despite Multiline.
				if (e.KeyCode == Keys.Return)
				{
					Owner.Chart.Focus();
					return;
				}

				if (e.KeyCode == Keys.Escape)
				{
					// Restoring the old text before leaving makes the Leave handler commit the
					// unchanged value, which cancels the edit.
					tb.Text = Text;
					Owner.Chart.Focus();
				}
			};

			Owner.Chart.CaptureFocus = false;
			tb.Visible = true;
			tb.Focus();

			return true;
		}
	}
}
