using System.Drawing;

namespace BRIRETO.Clients.Charts.Details
{
    /// <summary>An axis of the chart: its label font and color, and how it draws itself.</summary>
    public abstract class Axis
    {
        public abstract Font Font { get; }

        public abstract Color FontColor { get; }

        internal abstract void Draw(Graphics g);
    }
}
