/*
 * Defines the three columns shown for each schedule item, drawn with the shared ScheduleColorer
 * instance. The receiver column prefers the channel over the user.
 */
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Panels.Chat.Schedule
{
	#region View
	public class ScheduleView : ExtView<ChatScheduleItem>
    {
		#region Constructor

		public ScheduleView() : base(Singleton<ScheduleColorer>.Instance)
		{
            AddColumns(
					new Column<string>("Schedule", si => si.ScheduleText),
					new Column<string>("Receiver", GetReceiver),
					new Column<string>("DisplayMessage", si => si.DisplayMessage)
				);
		}

		/// <summary>
		/// Returns an empty string when neither a channel nor a user is set.
		/// </summary>
		private string GetReceiver(ChatScheduleItem item)
		{
			if (!string.IsNullOrEmpty(item.Channel))
				return Resources.Localize("Channel: {0}", item.Channel);
			if (!string.IsNullOrEmpty(item.User))
				return Resources.Localize("User: {0}", item.User);

			return "";
		}
		#endregion
    }
	#endregion
}
