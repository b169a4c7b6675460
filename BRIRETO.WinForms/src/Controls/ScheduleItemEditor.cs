using System;
using System.Globalization;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.Controls
{
    /// <summary>Edits a ScheduleItem: how often, at what time, on which week or month days.</summary>
    public class ScheduleItemEditor : UserControl
    {
        private readonly ComboBox _interval = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 140 };
        private readonly DateTimePicker _time = new DateTimePicker { Format = DateTimePickerFormat.Custom, Width = 150 };
        private readonly CheckedListBox _weekDays = new CheckedListBox { CheckOnClick = true, Height = 110, Width = 140 };
        private readonly CheckedListBox _monthDays = new CheckedListBox { CheckOnClick = true, Height = 110, Width = 140, MultiColumn = true, ColumnWidth = 45 };

        public ScheduleItemEditor()
        {
            foreach (IntervalType interval in Enum.GetValues(typeof(IntervalType)))
                _interval.Items.Add(interval);
            _interval.Format += (s, e) => e.Value = e.ListItem.Localize();
            _interval.SelectedIndexChanged += (s, e) => UpdateDays();
            var names = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
            for (var i = 0; i < 7; i++)
                _weekDays.Items.Add(names[i]);
            for (var i = 1; i <= 31; i++)
                _monthDays.Items.Add(i == 31 ? Resources.Localize("last day") : i.ToString());
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            panel.Controls.AddRange(new Control[] { _interval, _time, _weekDays, _monthDays });
            Controls.Add(panel);
            _interval.SelectedIndex = 0;
        }

        private IntervalType Interval => (IntervalType)(_interval.SelectedItem ?? IntervalType.OneTime);

        private void UpdateDays()
        {
            _weekDays.Visible = Interval == IntervalType.Weekly;
            _monthDays.Visible = Interval == IntervalType.Monthly;
            _time.CustomFormat = Interval == IntervalType.OneTime
                ? CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern
                : CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
            _time.ShowUpDown = Interval != IntervalType.OneTime;
        }

        /// <summary>Shows the item; null (nothing selected) shows a new item's defaults.</summary>
        public void Fill(ScheduleItem item)
        {
            item = item ?? new ScheduleItem();
            _interval.SelectedItem = item.Interval;
            _time.Value = item.Time < _time.MinDate ? DateTime.Today : item.Time;
            for (var i = 0; i < _weekDays.Items.Count; i++)
                _weekDays.SetItemChecked(i, item.WeekDays[i]);
            for (var i = 0; i < _monthDays.Items.Count; i++)
                _monthDays.SetItemChecked(i, item.MonthDays[i]);
            UpdateDays();
        }

        public void Gather(ScheduleItem item)
        {
            item.Interval = Interval;
            item.Time = _time.Value;
            for (var i = 0; i < _weekDays.Items.Count; i++)
                item.WeekDays[i] = _weekDays.GetItemChecked(i);
            for (var i = 0; i < _monthDays.Items.Count; i++)
                item.MonthDays[i] = _monthDays.GetItemChecked(i);
        }
    }
}
