/*
 * Gives schedule items a text color and a list type: disabled items draw in gray text, enabled
 * ones in the normal window text color. ScheduleList adds nothing to its generic base.
 */
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Colors;

namespace BRIRETO.Clients.WinForms.Panels.Chat.Schedule
{
	#region Colorer

	public class ScheduleColorer : Colorer<ChatScheduleItem>
	{
		public override System.Drawing.Color Get(ChatScheduleItem item)
		{
			return !item.Enabled ? System.Drawing.SystemColors.GrayText : System.Drawing.SystemColors.WindowText;
		}
    }
	#endregion

	public class ScheduleList : BaseExtList<ChatScheduleItem>
	{

	}
}
