/*
 * Builds each row of a log-message list view through the base class, then colours the row red when
 * its message has Error set.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Converters;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.Charts.Custom.Logs {
	public class LogExtListView : ExtListView<LogMessage, LogMessageExtList, LogMessageExtView> {
		protected override ListViewItem CreateItem(int index) {
			ListViewItem result = base.CreateItem(index);

			if (result != null) {
				LogMessage item = List[index];
				if (item != null && item.Error) {
					result.ForeColor = System.Drawing.Color.Red;
				}
			}
			return result;
		}
	}
}
