/*
 * Wraps a standard mouse event's button, clicks, position and wheel delta, adding fields for a
 * cell's rectangle, price, column and object.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Controls
{
	public class CellMouseEventArgs : MouseEventArgs
	{
		public Rectangle Rect;
		public double Price;
		public DOMColumn Column;
		public object Cell;
		public CellMouseEventArgs(MouseEventArgs e) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
		{
		}
	}
}
