/*
 * Sets up the columns of a list view over AutoX.Log entries. It adds nine columns in display
 * order, and most of them read one property of the entry directly. Two nested columns supply their
 * own cell text, so a missing order or an empty report type shows as a blank cell.
 */
using BRIRETO.Api.Orders;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.Filtering.Fields;

namespace BRIRETO.Clients.AutoX.Panels.Log
{
    public class LogExtView: ExtView<AutoX.Log>
    {
        public LogExtView()
        {
            AddColumns(new Column<System.DateTime>("Timespan", l => l.Timespan),
                new Column<LogLevel>("Level", l => l.Level),
                new Column<string>("Message", l => l.Message),
                new OrderIDColumn(),
                new Column<string>("Contract", l => l.Contract),
                new Column<string>("Signal", l => l.Signal),
                new Column<string>("Interval", l => l.Interval),
                new ReportColumn(),
                new Column<string>("Workspace", l => l.Workspace));
        }

        /// <summary>
        /// The Order # column values come from the entry's order ID.
        /// </summary>
        private class OrderIDColumn : Column<OrderID>
        {
            public OrderIDColumn()
                : base("Order #", log => log.Order?.ID)
            {
            }

            /// <summary>
            /// When Order is null, the ?. chain yields null and ?? turns it into an empty string,
            /// so entries with no order show a blank cell.
            /// </summary>
            public override string GetString(AutoX.Log item)
            {
                return item.Order?.ID.ToString() ?? string.Empty;
            }
        }


        /// <summary>
        /// The Report column returns an empty string for ReportType.None. Every other value,
        /// Unknown included, takes the base column's text.
        /// </summary>
        private class ReportColumn : Column<TS.ReportType>
        {
            public ReportColumn()
               : base("Report", l => l.ReportType)
            {
            }

            public override string GetString(AutoX.Log item)
            {

                if (item.ReportType != TS.ReportType.None)
                {
                    return base.GetString(item);
                }
                return string.Empty;
            }
        }
    }
}
