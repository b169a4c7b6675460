using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Controls.Scheduler
{
    /// <summary>
    /// Seven weekday check boxes kept in step with a 7-bit pattern indexed by DayOfWeek (Sunday 0).
    /// A click writes the day's bit and raises ValueChanged; SetPattern redraws without an event.
    /// </summary>
    public class WeekDaySelector : UserControl
    {
        private readonly List<CheckBox> _dayBoxes = new List<CheckBox>(7);

        public WeekDaySelector()
        {
            var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = true };
            var names = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
            for (int i = 0; i < 7; i++)
            {
                var box = new CheckBox { Text = names[i], AutoSize = true, Tag = i };
                box.Click += DayBox_Click;
                _dayBoxes.Add(box);
                flow.Controls.Add(box);
            }
            Controls.Add(flow);
            UpdatePattern();
        }

        public event EventHandler ValueChanged;

        /// <summary>The stored array itself; edits made through it show after UpdatePattern.</summary>
        public BitArray SelectedWeekdaysPattern { get; private set; } = new BitArray(7, true);

        public void SetPattern(BitArray pattern)
        {
            SelectedWeekdaysPattern = new BitArray(pattern);
            UpdatePattern();
        }

        public void UpdatePattern()
        {
            for (int i = 0; i < 7; i++)
                _dayBoxes[i].Checked = SelectedWeekdaysPattern[i];
        }

        private void DayBox_Click(object sender, EventArgs e)
        {
            var box = (CheckBox)sender;
            SelectedWeekdaysPattern[(int)box.Tag] = box.Checked;
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
