/*
 * Only the two money members carry Description text; Near and All have none.
 */
using System.ComponentModel;

namespace BRIRETO.Clients.WinForms.Controls.OptionsChain
{
		public enum OptionChainRange
		{
			[Description("In the money")]
			InMoney,
			[Description("Out of the money")]
			OutMoney,
			Near,
			All
		}
}
