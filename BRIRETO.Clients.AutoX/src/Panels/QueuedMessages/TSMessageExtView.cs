using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Clients.AutoX.TS;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.Filtering.Fields;

namespace BRIRETO.Clients.AutoX.Panels.QueuedMessages
{
    /// <summary>
    /// Sets up the columns of a list view over queued TSMessage items. The columns show each
    /// message's time, symbol, side, quantity and order, followed by its signal, interval, report
    /// and workspace. Nine columns read a property directly; the last shows the send-as-market flag
    /// as a marker.
    /// </summary>
    public class TSMessageExtView : ExtView<TSMessage>
    {
        public TSMessageExtView()
        {
            AddColumns(new Column<System.DateTime>("Timespan", m => m.Timespan),
                new Column<string>("Symbol", m => m.Symbol),
                new Column<TSSide>("Side", m => m.Side),
                new Column<int>("Qty", m => m.Qty),
                new Column<string>("Order", m => m.TSOrder),
                new Column<string>("Signal", m => m.Signal),
                new Column<string>("Interval", m => m.Interval),
                new Column<ReportType>("Report", m => m.ReportType),
                new Column<string>("Workspace", m => m.Workspace),
                new SendAsMKTColumn());
        }

        private class SendAsMKTColumn : Column<bool>
        {
            public SendAsMKTColumn()
                : base("Send As MKT", m => m.SendAsMarket) { }



            /// <summary>
            /// Gives "Y" when SendAsMarket is true and an empty string when it is false, so only
            /// flagged messages show text in this column.
            /// </summary>
            public override string GetString(TSMessage item)
            {
                if (!item.SendAsMarket) return string.Empty;
                return "Y";
            }
        }
    }
}
