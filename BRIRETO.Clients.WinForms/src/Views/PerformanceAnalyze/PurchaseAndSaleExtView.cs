/*
 * Holds a column type for purchase-and-sale rows that prints price values in the instrument's own
 * price format instead of as raw doubles.
 */
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PerformanceAnalyze;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Views.PerformanceAnalyze
{
	internal class PurchaseAndSaleExtView : ExtView<PurchaseAndSale>
	{
		private class PriceColumn : Column<double>
		{
			public PriceColumn(string title, Field<PurchaseAndSale, double>.ReadCallback readCallback)
				: base(title, readCallback) { }

			/// <summary>
			/// A NaN value means there is no price and is shown as empty text. Otherwise
			/// PriceToString uses the base contract's price format and multiplier together with the
			/// row's own tick size.
			/// </summary>
			public override string GetString(PurchaseAndSale item)
			{
				double val = Get(item);
				var bc = item.BaseContract;
				return !double.IsNaN(val)
							? Global.Client.Strings.PriceToString(bc.PriceFormat, bc.PriceMultiplier, item.TickSize, val)
							: string.Empty;
			}
		}
	}
}
