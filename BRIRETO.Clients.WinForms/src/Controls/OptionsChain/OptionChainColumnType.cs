/*
 * Column kinds of the option chain grid: put side, call side and center.
 */
namespace BRIRETO.Clients.WinForms.Controls.OptionsChain
{
		public enum OptionChainColumnType
		{
			Put,
			Call,
			Center
		}
}
