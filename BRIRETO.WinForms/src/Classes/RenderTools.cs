/*
 * Paints a small window caption across a control's client area, coloured by whether it is active.
 * When visual styles are supported, the themed small-caption element is drawn with TextRenderer
 * text. Otherwise a vertical gradient is filled and the text is drawn with GDI+. In both paths the
 * text goes either centred in the padded client rectangle or at the padding's top-left corner.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace BRIRETO.WinForms.Classes
{
  public static class RenderTools
  {
    public static void RenderSmallCaption(Graphics g, Control control, bool isActive, bool isCentered)
    {
      Color color = isActive ? SystemColors.ActiveCaption : SystemColors.InactiveCaption;
      Color color2 = (isActive ? SystemColors.GradientActiveCaption : SystemColors.GradientInactiveCaption);
      Color color3 = isActive ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText;
      // GetBrightness returns 0 to 1. If the gradient's two ends differ by less than 0.25, for
      // example 0.60 and 0.70, the gradient end becomes the caption text colour so the fade stays
      // visible.
      if (Math.Abs(color2.GetBrightness() - color.GetBrightness()) < 0.25f)
      {
        color2 = color3;
      }
      // The client rectangle is shrunk by the padding, and Padding.Size holds the left+right and
      // top+bottom totals. Example: a 100x20 client with padding 4 on every side gives (4, 4, 92,
      // 12).
      Rectangle rec = new Rectangle(control.ClientRectangle.Left + control.Padding.Left, control.ClientRectangle.Top + control.Padding.Top, control.ClientRectangle.Width - control.Padding.Size.Width, control.ClientRectangle.Height - control.Padding.Size.Height);
      if (VisualStyleRenderer.IsSupported)
      {
        var renderer = new VisualStyleRenderer(isActive ? VisualStyleElement.Window.SmallCaption.Active : VisualStyleElement.Window.SmallCaption.Inactive);
        // The themed background covers the whole client area, not just the padded part.
        renderer.DrawBackground(g, control.ClientRectangle);
        if (isCentered)
        {
          TextRenderer.DrawText(g, control.Text, control.Font, rec, color3, TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.LeftAndRightPadding);
        }
        else
        {
          TextRenderer.DrawText(g, control.Text, control.Font, new Point(control.Padding.Left, control.Padding.Top), color3, TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.LeftAndRightPadding);
        }
        // Returning here keeps the fallback gradient from painting over the themed background.
        return;
      }
      // LinearGradientBrush throws on a rectangle with zero width or height, so a collapsed
      // control gets text only.
      if (control.ClientRectangle.Width > 0 && control.ClientRectangle.Height > 0)
      {
        using (LinearGradientBrush br1 = new LinearGradientBrush(control.ClientRectangle, color, color2, LinearGradientMode.Vertical))
        {
          // The focus of 0.05 puts the strongest color2 band near the top edge, and the blend
          // fades back toward color lower down.
          br1.SetSigmaBellShape(0.05f, 0.5f);
          g.FillRectangle(br1, control.ClientRectangle);
        }
      }

      // Draw caption text
      using (Brush br2 = new SolidBrush(color3))
      {
        if (isCentered)
        {
          StringFormat format = StringFormat.GenericDefault;
          format.Alignment = StringAlignment.Center;
          g.DrawString(control.Text, control.Font, br2, rec, format);
        }
        else
        {
          // Uncentred text starts at the padding offset and is not clipped to the padded
          // rectangle.
          g.DrawString(control.Text, control.Font, br2, control.Padding.Left, control.Padding.Top);
        }
      }
    }
  }
}
