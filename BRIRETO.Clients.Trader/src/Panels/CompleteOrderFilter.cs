/*
 * Passes visible orders that count as filled, either by current state Filled or by the IsFilled
 * flag. Its negation is the open-order filter, and its label is the localized "Filled Orders".
 */
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Trader.Panels
{
	internal class CompleteOrderFilter : Filter<AbstractOrderListItem>
	{
		public override bool Test(AbstractOrderListItem item)
		{
			return item.IsVisible && (item.CurrentState == OrderState.Filled || item.IsFilled);
		}

		public override string ToString()
		{
			return Resources.Localize("Filled Orders");
		}

		public override Filter<AbstractOrderListItem> Negate()
		{
			return new OpenOrderFilter();
		}
	}
}
