/*
 * Shows Parameter items in an ExtList by first copying them into its own public list.
 */
using static BRIRETO.Clients.Charts.Custom.Utils.IndicatorPrototype;
using BRIRETO.WinForms.ExtList;
using System.Collections.Generic;

namespace BRIRETO.Clients.Charts.Custom.Dialogs.Rapid
{
	internal class ParameterExtList : ExtList<Parameter>
	{
		public readonly List<Parameter> lst = new List<Parameter>();

		public void Load (IEnumerable<Parameter> Parameters)
		{
			// The list is never cleared, so each call adds to the items from earlier calls.
			lst.AddRange(Parameters);
			base.Load(lst);
		}
	}
}
