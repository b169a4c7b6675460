/*
 * Holds a Y axis label at a value position with an optional second text (pnlText). Both texts go
 * through the shared static DrawLabel, which converts the value to a pixel row and skips rows
 * outside the area's height.
 */
using System;
using System.Drawing;
using System.Xml;

namespace BRIRETO.Clients.Charts.Details
{
  public class LabelY : Label
  {
    public readonly double Position;
    public readonly string pnlText;
    readonly AxisY _axis;

    internal LabelY(AxisY axis,double position, string text, string pnlText) : base(text)
    {
      Position = position;
      _axis = axis;
      this.pnlText = pnlText;
    }

    internal override void Draw(Graphics g)
    {
      using (Brush brush = new SolidBrush(_axis.FontColor))
      {
        if (!String.IsNullOrEmpty(Text))
          DrawLabel(g, Text, _axis, brush, Position, _axis.AxisType, PointF.Empty);

        if (String.IsNullOrEmpty(pnlText)) return;
        var type = _axis.AxisType;
        // When the axis shows its values, the second text moves to the opposite side so it does
        // not overlap them; otherwise it shares the axis side.
        if(_axis.ValuesVisible)
          type = _axis.AxisType == AxisType.Left ? AxisType.Right : AxisType.Left;
        DrawLabel(g, pnlText, _axis, brush, Position, type, PointF.Empty);
      }
    }

    internal static void DrawLabel(Graphics g, string text, AxisY axis, Brush brush, double position, AxisType axisType, PointF offset)
    {
      // Rows outside 0 to PhysicalHeight - 1 are skipped before the offset is added, so an offset
      // cannot bring such a label into view.
      float y = axis.ValueToPixels(position);
      if (y < 0 || y >= axis.Area.PhysicalHeight)
        return;
      y += offset.Y;
      // Right-side text starts one pixel in; left-side text is right-aligned to end one pixel
      // before CommonLabelWidth.
      if (axisType == AxisType.Right)
      {
        g.DrawString(text, axis.Font, brush, new PointF(1 + offset.X, y));
      }
      else
      {
        SizeF size = g.MeasureString(text, axis.Font);
        g.DrawString(text, axis.Font, brush, new PointF(axis.CommonLabelWidth - size.Width - 1 + offset.X, y));
      }
    }

    internal void WriteXml(XmlWriter xtw)
    {
      xtw.WriteStartElement("label");
      try
      {
        // Only position and main text are saved; pnlText is not written.
        xtw.WriteAttributeString("Position", Position.ToString());
        xtw.WriteAttributeString("Text", Text);
      }
      finally
      {
        xtw.WriteEndElement();
      }
    }
  }
}
