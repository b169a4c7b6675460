using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Panels.Chat.Schedule
{
    /// <summary>A chat message sent on a schedule to a channel or a user.</summary>
    public class ChatScheduleItem : ScheduleItem
    {
        public string Channel = string.Empty;
        public string User = string.Empty;
        public string Message = string.Empty;

        /// <summary>The message on one line, as the schedule list shows it.</summary>
        public string DisplayMessage => (Message ?? string.Empty).Replace("\r", " ").Replace("\n", " ");

        /// <summary>A copy whose day flags are its own, so editing the copy leaves this item as it was.</summary>
        public new object Clone()
        {
            var copy = (ChatScheduleItem)base.Clone();
            copy.WeekDays = (bool[])WeekDays.Clone();
            copy.MonthDays = (bool[])MonthDays.Clone();
            return copy;
        }
    }
}
