/*
 * Shows trade idea results as rows in a list view with eight typed columns, each filled by a
 * callback that reads one value from the item's chart pattern details or its trade idea details.
 */
using BRIRETO.Clients.WinForms.Classes.Autochartist;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Views.Autochartist {
    public class TradeIdeasView : ExtView<TradeIdeasResult> {
        public TradeIdeasView() : base(ThisColumn) {
            // Each column header is paired with the field it reads, and some headers differ from
            // the field names: "Limit" reads TakeProfitLevel and "Forecast" reads TakeProfitPips.
            // Every callback goes through one of the two detail objects, so each item needs both
            // of them set.
            AddColumns(
                new Column<string>("Product",
                    new Field<TradeIdeasResult, string>.ReadCallback(i => i.ChartPatternResultDetails.Symbol)),
                new Column<int>("Quality",
                    new Field<TradeIdeasResult, int>.ReadCallback(i => i.ChartPatternResultDetails.Quality)),
                new Column<double>("Entry",
                    new Field<TradeIdeasResult, double>.ReadCallback(i => i.TradeIdeasResultDetails.EntryLevel)),
                new Column<double>("Limit", new Field<TradeIdeasResult, double>.ReadCallback(i => i.TradeIdeasResultDetails.TakeProfitLevel)),
                new Column<double>("Stop Loss", new Field<TradeIdeasResult, double>.ReadCallback(i => i.TradeIdeasResultDetails.StopLoss)),
                new Column<System.DateTime>("Time(GMT)",
                    new Field<TradeIdeasResult, System.DateTime>.ReadCallback(i => i.ChartPatternResultDetails.PatternEndTime.DateTime)),
                new Column<string>("Analysis",
                    new Field<TradeIdeasResult, string>.ReadCallback(i => i.TradeIdeasResultDetails.Analysis)),
                new Column<int>("Forecast",
                    new Field<TradeIdeasResult, int>.ReadCallback(i => i.TradeIdeasResultDetails.TakeProfitPips))
            );
        }
    }
}
