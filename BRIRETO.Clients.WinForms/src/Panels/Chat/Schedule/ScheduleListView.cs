/*
 * Joins schedule items, ScheduleList and ScheduleView into one list view type.
 */
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Panels.Chat.Schedule
{
	public class ScheduleListView : ExtListView<ChatScheduleItem, ScheduleList, ScheduleView>
	{
		
	}
}
