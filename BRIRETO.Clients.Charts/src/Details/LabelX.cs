/*
 * Holds an X axis label with its index position and timestamp, and centres the text on the pixel
 * position Position times the axis scale, both when measuring bounds and when drawing.
 */
using System;
using System.Drawing;
using System.Xml;

namespace BRIRETO.Clients.Charts.Details
{
  public class LabelX : Label
  {
    public readonly int Position; //Index-based Position
    public readonly DateTime Timestamp;
    readonly AxisX _axis;

    internal LabelX(AxisX axis, int position, string text, DateTime timespan ) : base( text )
    {
      _axis = axis;
      Position = position;
      Timestamp = timespan;
    }

    public RectangleF GetBounds(Graphics g)
    {
      SizeF size = g.MeasureString(Text, _axis.Font);
      // Centring example: Position 10, Scale 8 and text width 30 give x = 80 - 15 = 65.
      float x = (float)(Position * _axis.Scale - size.Width / 2);
      return new RectangleF(x, 0, size.Width, size.Height);
    }

    internal override void Draw(Graphics g)
    {
      using ( Brush brush = new SolidBrush( _axis.FontColor ) )
      {
        float w = g.MeasureString(Text, _axis.Font).Width;
        float x = (float)(Position * _axis.Scale - w / 2);
        g.DrawString(Text, _axis.Font, brush, new PointF(x, 0));
      }
    }

    internal void WriteXml(XmlWriter xtw)
    {
      xtw.WriteStartElement("label");
      try
      {
        // The timestamp uses the sortable "s" pattern, which carries no time zone.
        xtw.WriteAttributeString("Timestamp", Timestamp.ToString("s"));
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
