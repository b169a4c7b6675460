/*
 * Configures an ExtView over LogMessage items with ThisColumn first, followed by Time, Sender and
 * Message columns that read Timestamp, Sender and Text through lambdas.
 */
using System.Windows.Forms;

using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.Charts.Custom.Logs
{
    public class LogMessageExtView : ExtView<LogMessage>
    {
        public LogMessageExtView() : base(ThisColumn,
                                          new Column<System.DateTime>("Time", m => m.Timestamp),
                                          new Column<string>("Sender", m => m.Sender),
                                          new Column<string>("Message", m => m.Text))
        {
        }
    }
}
