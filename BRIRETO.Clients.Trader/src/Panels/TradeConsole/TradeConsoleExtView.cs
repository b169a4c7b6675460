/*
 * Builds the trade console columns: a Position group shown through AvgPositionView, a Price group
 * read from the contract's current price, and TakeProfit and StopLoss exit-level columns.
 * Transform replaces each Price column of type Option<double>, except Chg%, with
 * CustomPriceColumn, so that those values are formatted per contract.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Positions;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using LanguageExt;

namespace BRIRETO.Clients.Trader.Panels.TradeConsole
{
	public class TradeConsoleExtView : ExtView<PositionState>
	{
		public TradeConsoleExtView()
		{
			AddView(new Column<IPositionWrapper>("Position", ps => ps.Position), new AvgPositionView());
			AddView(new Column<IPrice>("Price", ps => ps.Position.Contract.CurrentPrice), Singleton<PriceView>.Instance);
			AddColumns(new TakeProfitColumn(), new StopLossColumn());
		}

		protected override IColumn<PositionState> Transform(IColumn<PositionState> col)
		{
			// Only an Option<double> column whose full title starts with "Price." is swapped; Chg%
			// and every other column are returned unchanged.
			if (col.Type != typeof (Option<double>) || !col.FullTitle.StartsWith("Price.") || col.Title == "Chg%") 
				return col;

			return new CustomPriceColumn(col as Column<PositionState, double>);
		}

		public class CustomPriceColumn : Column<PositionState, double>
		{
			public CustomPriceColumn(Column<PositionState, double> copy) : base(copy) { }

			public override string GetString(PositionState item)
			{
				// A null row shows as an empty string; otherwise the shared CustomPriceFormat
				// formats the value for that row's contract.
				return item == null
					? ""
					: Singleton<CustomPriceFormat>.Instance.PriceToString(item.Position.Contract, Get(item));
			}
		}

		/// <summary>
		/// The title "StopLoss" matches an entry in TradeConsoleExtListView.EditableColumns, which
		/// makes this column editable.
		/// </summary>
		class StopLossColumn : Column<PositionState.ExitLevel>
		{
			public StopLossColumn() : base("StopLoss", ps => ps.StopLoss)
			{
			}
		}

		class TakeProfitColumn : Column<PositionState.ExitLevel>
		{
			public TakeProfitColumn() : base("TakeProfit", ps => ps.TakeProfit)
			{
			}
		}
	}
}
