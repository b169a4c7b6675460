/*
 * A FlowLayoutPanel that turns on double buffering when constructed.
 */
using System.Windows.Forms;

namespace BRIRETO.WinForms.Controls
{
    public class BufferedFlowPanel : FlowLayoutPanel
    {
        public BufferedFlowPanel()
        {
            DoubleBuffered = true;
        }
    }
}
