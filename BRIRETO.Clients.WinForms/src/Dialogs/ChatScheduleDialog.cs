/*
 * Wraps the schedule panel in a dialog so callers read and replace its schedule list through
 * ScheduleItems, which forwards to the panel.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Panels.Chat.Schedule;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public partial class ChatScheduleDialog : DialogBase
    {
        public ChatScheduleDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Kept out of designer serialization, so the list is never written into generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ChatScheduleItem> ScheduleItems
        {
            get { return pnlSchedule.ScheduleItems; }
            set { pnlSchedule.ScheduleItems = value; }
        }
    }
}
