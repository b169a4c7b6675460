/*
 * Registers a Contracts business panel that shows a ContractListView through QuickViewPanel.
 */
using BRIRETO.Clients.WinForms.Views.Contracts;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.Trader.Panels
{
	[BusinessPanel("Contracts")]
	public class ContractListPanel : QuickViewPanel<ContractListView>
	{
	}
}
