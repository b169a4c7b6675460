/*
 * Builds a balance grid of portfolio-margining figures: initial and maintenance requirements,
 * initial and maintenance risk, and risk value. Each comes from the balance's PortfolioMargin and
 * shows as a money column with a tooltip, after the row's own ThisColumn.
 */
using BRIRETO.Api.Balances;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Views.Views
{
	public class PortfolioMarginingView : ExtView<IBalance>
	{
		public PortfolioMarginingView()
			: base(
				ThisColumn,
				new MoneyColumnBuilder<IBalance>("Initial Req.")
				    .WithTooltip("The amount of funds required to get off margin call")
				    .Read(bal => bal.PortfolioMargin.InitialReq)
				    .Build(),
				new MoneyColumnBuilder<IBalance>("Maintenance Req.")
				    .WithTooltip("A margin call is generated when the balance goes below this amount")
				    .Read(bal => bal.PortfolioMargin.MaintenanceReq)
				    .Build(),
				new MoneyColumnBuilder<IBalance>("Initial Risk")
				    .WithTooltip("The amount of funds required to get off margin call")
				    .Read(bal => bal.PortfolioMargin.InitialRisk)
				    .Build(),
				new MoneyColumnBuilder<IBalance>("Maintenance Risk")
				    .WithTooltip("A margin call is generated when the balance goes below this amount")
				    .Read(bal => bal.PortfolioMargin.MaintenanceRisk)
				    .Build(),
				new MoneyColumnBuilder<IBalance>("Risk Value")
				    .WithTooltip("Day-Trade Margin")
				    .Read(bal => bal.PortfolioMargin.RiskValue)
				    .Build()
			)
		{
		}
	}
}
