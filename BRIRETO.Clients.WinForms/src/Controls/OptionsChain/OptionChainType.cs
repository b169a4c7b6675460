/*
 * Which option sides to show; CallsPuts is described as Calls & Puts.
 */
using System.ComponentModel;

namespace BRIRETO.Clients.WinForms.Controls.OptionsChain
{
		public enum OptionChainType
		{
			Calls,
			Puts,
			[Description("Calls & Puts")]
			CallsPuts
		}
}
