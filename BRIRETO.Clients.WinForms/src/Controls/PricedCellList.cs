/*
 * A sorted list mapping integer keys to untyped cell objects, ordered by key.
 */
using System.Collections.Generic;

namespace BRIRETO.Clients.WinForms.Controls
{
	public class PricedCellList : SortedList<int, object>
	{
	}
}
