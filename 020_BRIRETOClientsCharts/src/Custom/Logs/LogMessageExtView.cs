using System.Windows.Forms;

using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.Charts.Custom.Logs
{
    public class LogMessageExtView : ExtView<LogMessage>
    {
    }
}
