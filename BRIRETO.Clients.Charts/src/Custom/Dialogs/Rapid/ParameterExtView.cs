/*
 * Sets how a Parameter shows as a row: ThisColumn, then four string columns.
 */
using static BRIRETO.Clients.Charts.Custom.Utils.IndicatorPrototype;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.Charts.Custom.Dialogs.Rapid
{
	internal class ParameterExtView : ExtView<Parameter>
	{
		/// <summary>
		/// The Hint column shows DisplayName and Default Value shows Default; the other headers
		/// match their member names.
		/// </summary>
		public ParameterExtView () : base(ThisColumn,
			new Column<string>("Name", p => p.Name),
			new Column<string>("Hint", p => p.DisplayName),
			new Column<string>("Type", p => p.Type),
			new Column<string>("Default Value", p => p.Default)
			)
		{
		}
	}
}
