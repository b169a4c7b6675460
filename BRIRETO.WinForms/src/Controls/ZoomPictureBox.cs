using System.ComponentModel;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Controls
{
    /// <summary>A picture box that shows its image zoomed to fit; RedrawOnResize repaints it on each resize.</summary>
    public class ZoomPictureBox : PictureBox
    {
        public ZoomPictureBox()
        {
            SizeMode = PictureBoxSizeMode.Zoom;
        }

        [DefaultValue(true)]
        public bool RedrawOnResize
        {
            get => GetStyle(ControlStyles.ResizeRedraw);
            set => SetStyle(ControlStyles.ResizeRedraw, value);
        }
    }
}
