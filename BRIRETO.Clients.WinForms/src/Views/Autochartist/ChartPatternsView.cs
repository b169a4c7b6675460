using BRIRETO.Clients.WinForms.Classes.Autochartist;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Views.Autochartist
{
    public class ChartPatternsView : ExtView<ChartPatternResult>
    {
        public ChartPatternsView() : base(ThisColumn)
        {
            AddColumns(
                new Column<string>("Product", new Field<ChartPatternResult, string>.ReadCallback(p => p.Symbol)),
                new Column<string>("Pattern", new Field<ChartPatternResult, string>.ReadCallback(p => p.Pattern)),
                new Column<int>("Interval", new Field<ChartPatternResult, int>.ReadCallback(p => p.Interval)),
                new Column<string>("Trend", new Field<ChartPatternResult, string>.ReadCallback(p => p.Trend)),
                new Column<int>("Quality", new Field<ChartPatternResult, int>.ReadCallback(p => p.Quality)),
                new Column<int>("Length", new Field<ChartPatternResult, int>.ReadCallback(p => p.Length)),
                new Column<double>("Forecast From", new Field<ChartPatternResult, double>.ReadCallback(p => p.PredictionPriceFrom)),
                new Column<double>("Forecast To", new Field<ChartPatternResult, double>.ReadCallback(p => p.PredictionPriceTo)),
                new Column<System.DateTime>("Time(GMT)", new Field<ChartPatternResult, System.DateTime>.ReadCallback(p => p.PatternEndTime.DateTime)),
                new Column<string>("Exchange", new Field<ChartPatternResult, string>.ReadCallback(p => p.Exchange)));
        }
    }
}
