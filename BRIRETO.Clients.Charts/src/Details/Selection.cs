using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using BRIRETO.Clients.Charts.Controls.Chart;

namespace BRIRETO.Clients.Charts.Details
{
  public class Selection
  {
    private SolidBrush _Brush = null;

    private readonly ChartControl ChartControl;

    internal Selection(ChartControl ChartControl)
    {
      this.ChartControl = ChartControl;
    }

    /// <summary>
    /// Start selection index
    /// </summary>
    private int _Start = -1;
    /// <summary>
    /// End selection index
    /// </summary>
    private int _End = -1;

    /// <summary>
    /// Gets the axis for conversion stuff
    /// </summary>
    /// <value>The X.</value>
    private AxisX AxisX { get { return ChartControl.AxisX; } }

    /// <summary>
    /// Gets the selection color.
    /// </summary>
    /// <value>The color.</value>
    private Color Color { get { return ChartControl.CurrentProfile.SelectionColor; } }

    private Brush Brush
    {
      get
      {
        if (_Brush != null)
          if (_Brush.Color != Color)
          {
            _Brush.Dispose();
            _Brush = null;
          }
        if (_Brush == null)
        {
          Color color = Color.FromArgb(128, Color);
          _Brush = new SolidBrush(color);
        }
        return _Brush;
      }
    }

    /// <summary>
    /// Gets or sets the start of selection, this is an Index.
    /// </summary>
    /// <value>The start.</value>
    public int Start
    {
      get { return _Start; }
      set
      {
        if (_Start != value)
        {
          bool clear = _Start != _End;
          _Start = value;
          _End = value;
          if (clear)
            ChartControl.InvalidateAll();
        }
      }
    }

    /// <summary>
    /// Gets or sets the end of selection
    /// </summary>
    /// <value>The end.</value>
    public int End
    {
      get { return _End; }
      set
      {
        if (_End != value)
        {
          _End = value;
          ChartControl.InvalidateAll();
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is empty.
    /// </summary>
    /// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
    public bool IsEmpty
    {
      get
      {
        return Start == End || Start < 0;
      }
    }

    internal void Finish()
    {
      if (Start == End)
        Start = -1;
    }

    /// <summary>
    /// Updates the specified start x.
    /// </summary>
    /// <param name="StartX">The start x.</param>
    /// <param name="EndX">The end x.</param>
    internal void Update(int StartX, int EndX)
    {
      Start = AxisX.PixelsToPosition(StartX);
      End = AxisX.PixelsToPosition(EndX);
    }

    public bool Allow = true;

    internal void Draw(Graphics Graphics)
    {
      if (Start != -1 && End != -1 && !IsEmpty)
      {
        int visGlobalStart = Math.Max(AxisX.ViewPosition, Math.Min(Start, End));
        int visGlobalEnd = Math.Min(AxisX.ViewPosition + AxisX.ViewSize, Math.Max(Start, End));

        float vis1 = AxisX.PositionToPixels(visGlobalStart);
        float vis2 = AxisX.PositionToPixels(visGlobalEnd);
        Graphics.FillRectangle(Brush, new RectangleF(vis1, 0, vis2 - vis1, ChartControl.WorkingArea.Height));
      }
    }

    internal void WriteXml(XmlWriter xtw)
    {
      xtw.WriteStartElement("selection");
      try
      {
        xtw.WriteAttributeString("Start", Start.ToString());
        xtw.WriteAttributeString("End", End.ToString());
        xtw.WriteAttributeString("Allow", Allow.ToString());
      }
      finally
      {
        xtw.WriteEndElement();
      }
    }
  }
}
