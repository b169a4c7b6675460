/*
 * Shows daily loss rules in a grid of six columns and greys out any rule that has triggered. For
 * each rule the view reads its enabled flag and its action and alert. From the rule's first
 * condition it reads the field, the operation text and the right-hand expression. Colour comes
 * from DailyLossRuleColorer, shared as a singleton, which uses the base colour for rules that have
 * not triggered.
 */
using System.Drawing;
using System.Linq;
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
		/// <summary>
		/// Only the first condition of each rule is shown. When a rule has no conditions,
		/// FirstOrDefault and ?. give null, so the Field, Operation and Value cells stay blank
		/// instead of throwing. Action text passes through CamelFormatter.
		/// </summary>
		public DailyLossRuleView()
			: base(Singleton<DailyLossRuleColorer>.Instance)
		{
			// column 0 shows the list's check box (the rule's Enabled), 1-4 take the list's editors
			AddColumns(
				new Column<bool>("Enabled", new ColumnStyle<bool>(Singleton<EmptyFormatter>.Instance), r => r.Enabled),
				new Column<string>("Field", r => r.Condition.Conditions.FirstOrDefault()?.Field),
				new Column<string>("Operation", r => r.Condition.Conditions.FirstOrDefault()?.Operation?.Text),
				new Column<string>("Value", r => r.Condition.Conditions.FirstOrDefault()?.RightExpression),
				new Column<DailyLossAction>("Action", new ColumnStyle<DailyLossAction>(Singleton<CamelFormatter<DailyLossAction>>.Instance), r => r.Action),
				new Column<DailyLossAlert>("Alert", r => r.Alert));
		}

		/// <summary>
		/// Turns every bool into an empty string, so the Enabled column shows no True or False
		/// text.
		/// </summary>
		private class EmptyFormatter : Formatter<bool>
		{
			public override string Format(bool item) { return ""; }
		}

		public class DailyLossRuleColorer : Colorer<DailyLossRule>
		{
			public override Color Get(DailyLossRule item)
			{
				// IsTriggered is called on each colour lookup, so the grey follows the rule's
				// current state.
				return item.IsTriggered() ? Color.Gray : base.Get(item);
			}
		}
	}
}
