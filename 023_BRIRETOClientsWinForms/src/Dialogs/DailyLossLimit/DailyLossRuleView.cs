using System.Drawing;
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit
{
	public class DailyLossRuleView : ExtView<DailyLossRule>
	{
		private class EmptyFormatter : Formatter<bool>
		{
			public override string Format(bool item) { return ""; }
		}

		public class DailyLossRuleColorer : Colorer<DailyLossRule>
		{
			public override Color Get(DailyLossRule item)
			{
				return item.IsTriggered() ? Color.Gray : base.Get(item);
			}
		}
	}
}
