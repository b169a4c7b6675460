/*
 * Edits a TimeRange in place through a modal dialog: the controls are filled from it when the form
 * loads, and it is written back only when the form closes with OK. Two radio buttons choose
 * between set weekdays with daily times and a single weekly span, and only the matching group box
 * is enabled. The values for both modes are saved, and Reset refills the controls from a fresh
 * TimeRange.
 */
using System;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    /// <summary>
    /// Editor for daily time ranges for things like working hours.
    /// </summary>
    public partial class TimeRangeEditor : DialogBase
    {
        private readonly TimeRange _timeRange;

        public TimeRangeEditor(TimeRange timeRange)
        {
            InitializeComponent();
            _timeRange = timeRange;
            if (_timeRange == null)
                _timeRange = new TimeRange();
        }

        /// <summary>
        /// Returns true only on OK, and by then the changes are already stored in the object that
        /// was passed in, since the dialog edits that object itself.
        /// </summary>
        static public bool EditTimeRange(TimeRange timeRange)
        {
            using (var form = new TimeRangeEditor(timeRange))
            {
                return form.ShowDialog() == DialogResult.OK;
            }
        }
        public TimeRange TimeRange => _timeRange;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            InitControls(_timeRange);
        }

        private void InitControls(TimeRange timeRange)
        {
            weekDaySelector.SetPattern(timeRange.WeekDays);
            // The pickers take today's date, so only the stored time of day carries over.
            dtpTimeFrom.Value = DateTime.Today + timeRange.DailyStartTime.TimeOfDay;
            dtpTimeTo.Value = DateTime.Today + timeRange.DailyEndTime.TimeOfDay;

            rbSingleRange.Checked = timeRange.IsSingleRange;
            rbOnDays.Checked = !rbSingleRange.Checked;
            // Setting Checked to its current value raises no CheckedChanged event, so the group
            // boxes are enabled explicitly here.
            rbRangeType_CheckedChanged(null, null);
            cbWeekdayFrom.SelectedValue = timeRange.WeekStartDay;
            cbWeekdayTo.SelectedValue = timeRange.WeekEndDay;
            dtpWeekTimeFrom.Value = DateTime.Today + timeRange.WeeklyStartTime.TimeOfDay;
            dtpWeekTimeTo.Value = DateTime.Today + timeRange.WeeklyEndTime.TimeOfDay;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            if (DialogResult != DialogResult.OK)
                return;

            _timeRange.WeekDays = weekDaySelector.SelectedWeekdaysPattern;
            // The picker values were built from DateTime.Today, which is local, so the kind is
            // reset to Unspecified to store plain times.
            _timeRange.DailyStartTime = DateTime.SpecifyKind(dtpTimeFrom.Value, DateTimeKind.Unspecified);
            _timeRange.DailyEndTime = DateTime.SpecifyKind(dtpTimeTo.Value, DateTimeKind.Unspecified);
            _timeRange.IsSingleRange = rbSingleRange.Checked;
            _timeRange.WeeklyStartTime = DateTime.SpecifyKind(dtpWeekTimeFrom.Value, DateTimeKind.Unspecified);
            _timeRange.WeeklyEndTime = DateTime.SpecifyKind(dtpWeekTimeTo.Value, DateTimeKind.Unspecified);
            _timeRange.WeekStartDay = cbWeekdayFrom.SelectedValue;
            _timeRange.WeekEndDay = cbWeekdayTo.SelectedValue;
        }

        private void btReset_Click(object sender, EventArgs e)
        {
            InitControls(new TimeRange());
        }

        private void rbRangeType_CheckedChanged(object sender, EventArgs e)
        {
            gbOnDays.Enabled = rbOnDays.Checked;
            gbSingleRange.Enabled = rbSingleRange.Checked;
        }
    }
}
