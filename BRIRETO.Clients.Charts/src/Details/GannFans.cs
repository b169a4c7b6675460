/*
 * Draws a fan of Gann lines from two counts: one loop passes pairs (i, 1) for i up to CountN1, the
 * other passes (1, i) up to CountN2. Hit testing walks the same pairs, and GetLine maps a flat
 * index onto them.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Details
{
  public class GannFans : GannLine
  {
    private int _countN1 = 4;
    private int _countN2 = 4;

    [XmlSerializable]
    [DisplayName("n X 1")]
    public int CountN1
    {
      get => _countN1;
      set
      {
        // Negative and unchanged values are ignored, and zero leaves that loop empty; the chart is
        // redrawn only when an owner is set.
        if (_countN1 != value && value > -1)
        {
          _countN1 = value;
          Owner?.Chart.Invalidate();
        }

      }
    }

    [XmlSerializable]
    [DisplayName("1 X n")]
    public int CountN2
    {
      get => _countN2;
      set
      {
        if (_countN2 != value && value > -1)
        {
          _countN2 = value;
          Owner?.Chart.Invalidate();
        }
      }
    }

    protected internal override void Draw(Graphics g)
    {
      for (var i = 1; i <= CountN1; i++)
      {
        DrawGannLine(g, i, 1);
      }
      for (var i = 1; i <= CountN2; i++)
      {
        DrawGannLine(g, 1, i);
      }
      DrawCorners(g);
    }

    public override bool IsTouched(Point location)
    {
      // Returns on the first pair hit, in drawing order.
      for (var i = 1; i <= CountN1; i++)
      {
        if (IsGannLineTouched(location, i, 1)) return true;
      }
      for (var i = 1; i <= CountN2; i++)
      {
        if (IsGannLineTouched(location, 1, i)) return true;
      }
      return false;
    }

    public override RectangleF GetLine(int index)
    {
      // Indexes below CountN1 map to (index + 1, 1) and later ones start at (1, 2), so (1, 1) is
      // listed once: with CountN1 = 4, index 3 gives (4, 1) and index 4 gives (1, 2).
      if (index >= CountN1)
      {
        return GetLine(1, index - CountN1 + 2);
      }
      else
      {
        return GetLine(index + 1, 1);
      }
    }
  }
}
