/*
 * Pairs a DOM column with its horizontal start X and width.
 */
namespace BRIRETO.Clients.WinForms.Controls
{
	public class DOMColumnInfo
	{
		public DOMColumn Column;
		public int X;
		public int Width;
	}
}
