/*
 * Pairs a strategy list with a view that shows each strategy's name, running status, parameters
 * and intrabar mode. The status and mode columns replace the raw value with localized text. The
 * parameter text comes from the strategy type descriptor.
 */
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.WinForms.Classes;
using BRIRETO.Filtering.Fields;

namespace BRIRETO.Clients.Charts.Custom.Strategy.UI
{
    public class StrategyExtListView : BaseExtListView<IStrategy, StrategyExtList>
    {
        public StrategyExtListView() : base(new StrategyExtView()) { }
    }

    public class StrategyExtView : ExtView<IStrategy>
    {
        public StrategyExtView() : 
            base(ThisColumn,
                new Column<string>("Name", s => s.Name),
                new StatusColumn(),
                new ParameterColumn(),
                new ModeColumn())
        {
        }

        private class ModeColumn : Column<string>
        {
            public ModeColumn() : base("Mode", NoField) { }

            /// <summary>
            /// The column is blank for strategies that are not intrabar, and for intrabar ones it
            /// includes the entry mode.
            /// </summary>
            public override string Get(IStrategy item) { return item.Intrabar ? Resources.Localize("Intrabar. Entry: {0}", item.IntrabarEntryMode.ToString()) : string.Empty; }
        }

        private class StatusColumn : Column<bool>
        {
            public StatusColumn() : base("Status", s => s.Running) { }

            /// <summary>
            /// Sorting uses the Running flag, while the displayed text is the localized word
            /// "Running" or "Stopped".
            /// </summary>
            public override string GetString(IStrategy item) { return Resources.Localize(item.Running ? "Running" : "Stopped"); }
        }

        private class ParameterColumn : Column<string>
        {
            public ParameterColumn() : base("Parameters", StrategyTypeDescriptor.GetParametersString) { }
        }
    }
}
