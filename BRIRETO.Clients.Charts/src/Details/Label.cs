using System.Drawing;

namespace BRIRETO.Clients.Charts.Details
{
    /// <summary>A text label of an axis.</summary>
    public abstract class Label
    {
        protected Label(string text)
        {
            Text = text;
        }

        public string Text { get; }

        internal abstract void Draw(Graphics g);
    }
}
