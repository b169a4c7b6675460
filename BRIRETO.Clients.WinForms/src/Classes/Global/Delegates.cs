/*
 * Declares two factory delegates. One builds a dock form chart for a contract, with a flag for
 * opening a tab; the other builds a presentation chart control inside a given panel.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.WinForms.Classes.Global
{
	public delegate DockForm CreateChartDelegate(IContract contract, bool openTab);
	public delegate PresentationChartControlBase CreatePresentationChartDelegate(BasePanel parent);
}
