/*
 * Draws a Gann line: a ray from Corner1 rising PointsPerBar value units per bar. Draw and
 * IsTouched both build the second point one bar to the right of Corner1, at Corner1.Y +
 * PointsPerBar·N2/N1. That point is converted with the anchored series' Y axis when there is one
 * and the area's otherwise. The public members use the 1:1 ratio, and the protected helpers accept
 * other N1:N2 ratios.
 */
namespace BRIRETO.Clients.Charts.Details
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Xml.Serialization;
	using BRIRETO.Clients.Charts.Custom.Colors;
	using BRIRETO.Clients.Charts.Details.Lines;
	using BRIRETO.Clients.Charts.Expressions;
	using BRIRETO.Utils;

	public class GannLine : Lines.Line
	{
		private float _PointsPerBar = 1;

		public GannLine()
			: base()
		{
		}

		[XmlSerializable]
		[Browsable(false)]
		public new LineMode LineMode
		{
			get
			{
				// Always reports Ray; a value set here goes to the base property, but drawing and
				// hit tests read this getter.
				return LineMode.Ray;
			}

			set
			{
				base.LineMode = value;
			}
		}

		[XmlSerializable]
		[DisplayName("Point per bar")]
		public float PointsPerBar
		{
			get
			{
				return _PointsPerBar;
			}

			set
			{
				if (_PointsPerBar != value)
				{
					_PointsPerBar = value;
					// Invalidates the whole chart on change; with no owner nothing is repainted.
					Owner?.Chart.Invalidate();
				}
			}
		}

		protected internal override void Draw(Graphics g)
		{
			DrawGannLine(g, 1, 1);
			DrawCorners(g);
		}

		protected override CornerType Corners => CornerType.Point;

		protected void DrawGannLine(Graphics g, int N1, int N2)
		{
			AxisY y = AnchoredSeries != null ? AnchoredSeries.DataSeries.AxisY : Owner.AxisY;
			// Corner1 at index 100 with Y 50 and PointsPerBar 2 gives a second point at index 101,
			// Y 52. Only Corner1 sets the line's position and Corner2 plays no part.
			PointF two = new PointF(Owner.Chart.AxisX.PositionToPixels(Corner1.IndexX + 1), y.ValueToPixels(Corner1.Y + (PointsPerBar * N2 / N1)));
			Draw(g, LineStyle.Pen, One, two, LineMode);
		}

		public override bool IsTouched(Point Location)
		{
			return IsGannLineTouched(Location, 1, 1);
		}

		protected bool IsGannLineTouched(Point Location, int N1, int N2)
		{
			AxisY y = AnchoredSeries != null ? AnchoredSeries.DataSeries.AxisY : Owner.AxisY;
			PointF two = new PointF(Owner.Chart.AxisX.PositionToPixels(Corner1.IndexX + 1), y.ValueToPixels(Corner1.Y + (PointsPerBar * N2 / N1)));
			// Uses the same second point as DrawGannLine so hit testing matches what is drawn.
			return DrawingObject.IsLineTouched(Location, One, two, LineMode);
		}

		protected internal override string Tooltip
		{
			// Shows the title and only Corner1's timestamp and value, since Corner2 does not shape
			// the line.
			get => Title + "\n" + string.Format("{0}: {1:f4}", FormatTimestamp(Corner1.IndexPoint.Timestamp), Corner1.Y);

			set
			{
				base.Tooltip = value;
			}
		}

		/// <summary>
		/// Exposes no named lines for expressions.
		/// </summary>
		public override IEnumerable<BRIRETO.Clients.Charts.Expressions.ExpressionName> LineNames => new BRIRETO.Clients.Charts.Expressions.ExpressionName[] { };

		protected RectangleF GetLine(int N1, int N2)
		{
			// Works in index and value units, not pixels; Corner1.Y is narrowed to float.
			PointF one = new PointF(Corner1.IndexX, (float)Corner1.Y);
			PointF two = new PointF(one.X + 1, one.Y + (PointsPerBar * N2 / N1));
			// Packs a direction into a RectangleF: origin at Corner1, width one bar, height the
			// rise over that bar.
			return new RectangleF(one.X, one.Y, two.X - one.X, two.Y - one.Y);
		}

		public override RectangleF GetLine(int index)
		{
			// The index is ignored; every request returns the 1:1 line.
			return GetLine(1, 1);
		}
	}
}
