/*
 * A Panel that always paints double-buffered and exposes ResizeRedraw publicly as RedrawOnResize.
 */
using System.Windows.Forms;

namespace BRIRETO.WinForms.Controls
{
    public class BufferedPanel : Panel
    {
        public BufferedPanel()
        {
            DoubleBuffered = true;
        }

        public bool RedrawOnResize
        {
            get => ResizeRedraw;
            set => ResizeRedraw = value;
        }
    }
}
