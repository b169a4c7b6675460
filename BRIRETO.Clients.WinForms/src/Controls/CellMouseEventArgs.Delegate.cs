/*
 * Declares a handler that receives a CellMouseEventArgs for mouse events on a cell.
 */
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Controls
{
	public delegate void CellMouseDelegate(CellMouseEventArgs e);
}
