/*
 * Carries tooltip text with an X/Y position; the position is fixed at construction, while Text
 * stays writable.
 */
namespace BRIRETO.Clients.Charts.Controls.Chart.Details
{
    public class ToolTipEventArgs
    {
        public readonly int X;
        public readonly int Y;
        public string Text;
        public ToolTipEventArgs(string Text, int X, int Y)
        {
            this.Text = Text;
            this.X = X;
            this.Y = Y;
        }
    }
}
