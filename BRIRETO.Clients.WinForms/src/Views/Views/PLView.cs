/*
 * Builds a balance grid of profit and loss columns, each a money column with a tooltip. Open,
 * Hypo, Realized and Total P/L go through the base constructor. The constructor body then splices
 * Fut and Opt P/L in after the first two columns.
 */
using BRIRETO.Api.Balances;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtList.Views;
using System.Linq;
using BRIRETO.Api.Orders;
using BRIRETO.Clients.WinForms.Classes.Tools.Comparers;
using BRIRETO.Clients.WinForms.Classes.Columns;

namespace BRIRETO.Clients.WinForms.Views.Views
{
	public class PLView : ExtView<IBalance>
	{
		public PLView()
			: base(
				ThisColumn,
				new MoneyColumnBuilder<IBalance>("Open P/L")
				    .WithTooltip("Unrealized gain/loss on all open position(s)")
				    .Read(bal => bal.OpenPnL)
				    .Build(),
				new MoneyColumnBuilder<IBalance>("Hypo P/L")
				    .WithTooltip("Unrealized gain/loss on all open position(s), using bid/offer price")
				    .Read(bal => bal.HypoPnL)
				    .Build(),
				new MoneyColumnBuilder<IBalance>("Realized P/L")
				    .WithTooltip("Realized gain/loss from offsetting trades")
				    .Read(bal => bal.RealizedPnL)
				    .Build(),
				new MoneyColumnBuilder<IBalance>("Total P/L")
				    .WithTooltip("Combination of Open P/L and Realized P/L")
				    .Read(bal => bal.OpenPnL + bal.RealizedPnL)
				    .Build()
			)
		{
			// At index 2, with ThisColumn and Open P/L at indices 0 and 1, the futures and options
			// split of open P/L sits just after Open P/L and ahead of Hypo P/L.
			InsertColumns(
				2,
				new MoneyColumnBuilder<IBalance>("Fut P/L")
				    .WithTooltip("Unrealized gain/loss of open futures position(s)")
				    .Read(bal => bal.FutPnL)
				    .Build(),
				new MoneyColumnBuilder<IBalance>("Opt P/L")
				    .WithTooltip("Unrealized gain/loss of open options position(s)")
				    .Read(bal => bal.OptPnL)
				    .Build()
			);
		}
	}
}
