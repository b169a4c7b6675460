/*
 * A combo box of DayOfWeek values, shown as text through an EnumFormatter.
 */
using System;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtCombo;

namespace BRIRETO.Clients.WinForms.Controls.Scheduler
{
    public class WeekDayCombo : EnumExtCombo<DayOfWeek>
    {
        public WeekDayCombo():base(new EnumFormatter<DayOfWeek>())
        {       
        }

    }
}
