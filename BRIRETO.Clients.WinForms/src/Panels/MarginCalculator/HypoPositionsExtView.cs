/*
 * Column layout for the hypothetical positions list: the Enabled checkbox, then the Product
 * contract and the Qty quantity.
 */
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Panels.MarginCalculator
{
	public class HypoPositionsExtView : ExtView<HypoBase>
	{
		public HypoPositionsExtView()
		{
			AddColumns(new CheckBoxHypoColumn("Enabled"), new ContractHypoColumn("Product"), new QuantityHypoColumn("Qty"));
		}
	}
}
