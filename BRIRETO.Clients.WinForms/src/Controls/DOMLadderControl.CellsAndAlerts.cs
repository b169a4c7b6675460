/*
 * Declares a predicate that says whether a given price level has an alert.
 */
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Controls
{
	public delegate bool CellHasAlertDelegate(double price);
}
