/*
 * Column style for ratios shown as percentages, coloured by MoneyColorer, with the default
 * alignment and comparer.
 */
using BRIRETO.Api.Balances;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.Api.Orders;
using BRIRETO.Clients.WinForms.Classes.Tools.Comparers;
using BRIRETO.Clients.WinForms.Classes.Columns;

namespace BRIRETO.Clients.WinForms.Views.Views
{
	public class PercentStyle : ColumnStyle<double>
	{
		/// <summary>
		/// The "0.##%" format multiplies by 100 and keeps up to two decimals, so 0.1234 shows as
		/// "12.34%" and 0.5 as "50%".
		/// </summary>
		public PercentStyle() : base("0.##%", ColumnStyle<double>.DefaultAlign, Singleton<MoneyColorer<double>>.Instance, ColumnStyle<double>.DefaultComparer)
		{
		}
	}
}
