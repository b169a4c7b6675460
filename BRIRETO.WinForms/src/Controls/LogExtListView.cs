/*
 * Lists log messages through the ExtListView base and paints the text of rows whose message has
 * Error set in red; item creation and everything else is left to the base.
 */
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.WinForms.Controls
{
    public class LogExtListView<SourceT, LogMessageListT, LogMessageExtView> :
        ExtListView<LogMessage<SourceT>, LogMessageListT, LogMessageExtView>
        where LogMessageListT : ExtList<LogMessage<SourceT>>, new()
        where LogMessageExtView : ExtView<LogMessage<SourceT>>, new()
    {
        public LogExtListView() {}
        public LogExtListView(LogMessageListT list) : base(list) {}
        
        protected override ListViewItem CreateItem(int index)
        {
            // The base may return null, so the colour is only applied to an item that exists.
            var item = base.CreateItem(index);

            // Make error messages red
            if (item != null && List[index].Error)
            {
                item.ForeColor = System.Drawing.Color.Red;
            }

            return item;
        }
    }
}
