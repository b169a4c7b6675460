/*
 * Makes summary rows bold and leaves individual fills to the base style.
 */
using BRIRETO.WinForms.ExtList.Colors;

namespace BRIRETO.Clients.WinForms.Dialogs.PostAllocation
{
	class FontStyler:FontStyler<Fill>
	{
		public override FontStyle Get(Fill item)
		{
			if (item is SummaryFill)
				return FontStyle.Bold;
			return base.Get(item);
		}
	}
}
