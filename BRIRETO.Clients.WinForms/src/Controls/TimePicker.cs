/*
 * Lets the user pick a time either as an absolute clock time or as an hours/minutes/seconds
 * interval from now; an unchecked box means a default sentinel value. The inner DateTimePicker
 * holds the raw entry, and _Default and _InMode decide how GetValue turns it into a DateTime,
 * while RefreshControls redraws the labels to match. UpdateConstraints, SetControlValue and
 * SetMinTime/SetMaxTime keep the picker inside the allowed range, and a timer polls for checkbox
 * toggles and tooltip text. ValueOrCheckedStateChanged is the one place that raises ValueChanged,
 * comparing against the last reported value. An interval can also be stored as a related value: an
 * offset from the picker's minimum date.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using BRIRETO.WinForms;
using BRIRETO.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Tools;

namespace BRIRETO.Clients.WinForms.Controls
{
    public partial class TimePicker : UserControl
    {
        private const int WH_MOUSE = 7;

        /// <summary>
        /// True while no time is chosen; Value then returns DefaultValue and the picker box is
        /// unchecked.
        /// </summary>
        bool _Default = true;
        /// <summary>
        /// True for interval-from-now entry, false for an absolute clock time.
        /// </summary>
        bool _InMode = false;
        /// <summary>
        /// Moment MaximumTime was last set; sliding mode counts elapsed whole days from here.
        /// </summary>
        DateTime _MaxTimeSet;
        bool _MaximumTimeSliding;
        private DateTime _MinimumTime = DateTimePicker.MinimumDateTime;
        private DateTime _MaximumTime = DateTimePicker.MaximumDateTime;
        /// <summary>
        /// Last value passed to ValueChanged listeners, used to skip repeat notifications.
        /// </summary>
        private DateTime _oldvalue = DateTimePicker.MinimumDateTime;
        bool _CancelMode = false;
        bool _ShowDate = false;
        /// <summary>
        /// Set while UpdateConstraints changes the picker range, so the picker's own ValueChanged
        /// is ignored until one explicit update at the end.
        /// </summary>
        bool _suppressValueChanged;
        bool _showSwitchHint = false;

        private readonly Lazy<ListBox> _popupListBox;
        private readonly Lazy<ToolStripDropDown> _popup;

        public delegate void OnValueChangedEvent();
        [Category("Additional")]
        public event OnValueChangedEvent ValueChanged;
        [Category("Additional")]
        public bool TimePickerEnabled { get { return dtpTime.Checked; }}
        public DateTime DefaultValue
        {
            get
            {
                // Two sentinels: the picker's largest date in cancel mode, its smallest otherwise;
                // SetValue treats either bound as default.
                return _CancelMode ? DateTimePicker.MaximumDateTime : DateTimePicker.MinimumDateTime;
            }
        }
        [Category("Additional")]
        public DateTime Value { get { return GetValue(); } set { SetValue(value); } }
        [Category("Additional")]
        public DateTime MinimumTime { get { return _MinimumTime; } set { SetMinTime(value); RefreshControls(); } }
        [Category("Additional")]
        public DateTime MaximumTime { get { return _MaximumTime; } set { SetMaxTime(value); RefreshControls(); } }
        [Category("Additional")]
        public bool MaximumTimeSliding { get { return _MaximumTimeSliding; } set { _MaximumTimeSliding = value; SetMaxTime(_MaximumTime); RefreshControls();} }
        [Category("Additional")]
        public DateTime UTCMinimumTime { get { return _MinimumTime.ToUniversalTime(); } set { MinimumTime = value.ToLocalTime(); } }
        [Category("Additional")]
        public bool CancelMode { get { return _CancelMode; } set { _CancelMode = value;} }
        [Category("Additional")]
        public bool ShowDate { get { return _ShowDate; } set { _ShowDate = value; UpdateConstraints(); RefreshControls(); } }
        [Category("Additional")]
        public DateTime UTCValue { get { return GetUTCValue(); } set { SetUTCValue(value); } }


        [Category("Additional")]
        public override String Text {get { return ExecutionTimeFuncs.ToText(UTCValue); } set { Value = ExecutionTimeFuncs.FromText(value, MinimumTime) ?? DefaultValue; }}
        [Category("Additional")]
        public DateTime RelatedValue { get { return GetRelatedValue(); } set { SetRelatedValue(value); } }

        public TimePicker()
        {
            this.InitializeComponent();
            this.RefreshControls();

            // The popup and its list box are built on first use of the date link and then reused.
            _popupListBox = new Lazy<ListBox>(InitPopupListBox);
            _popup = new Lazy<ToolStripDropDown>(InitPopup);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // While the inner picker has focus, the wheel is turned into Up/Down key presses so it
            // steps the selected field like the arrow keys.
            if (dtpTime.Focused)
            {
                if (e.Delta > 0)
                    SendKeys.Send("{UP}");
                else
                    SendKeys.Send("{DOWN}");
                return;
            }

            base.OnMouseWheel(e);
        }

        DateTime GetMinTime(DateTime now)
        {
            // Earliest allowed moment: the later of now and MinimumTime.
            return now > _MinimumTime ? now : _MinimumTime;
        }

        /// <summary>
        /// Encodes an interval as the picker's minimum date plus the entered hours, minutes and
        /// seconds, so the stored value does not depend on the current time; absolute values and
        /// the default sentinel pass through unchanged.
        /// </summary>
        DateTime GetRelatedValue()
        {
            if (_Default)
                return DefaultValue;

            if (!_InMode)
                return Value;

            DateTime now = DateTimePicker.MinimumDateTime;
            now = now.AddHours(dtpTime.Value.Hour);
            now = now.AddMinutes(dtpTime.Value.Minute);
            now = now.AddSeconds(dtpTime.Value.Second);

            return now;
        }

        void SetRelatedValue(DateTime value)
        {
            if (value != DateTimePicker.MinimumDateTime && value != DateTimePicker.MaximumDateTime)
            {
                // A date on the minimum day or the day after marks an encoded interval; it is
                // decoded onto today, e.g. minimum date plus 02:30 becomes today 02:30, and
                // interval mode is switched on.
                if (value.Date == DateTimePicker.MinimumDateTime.Date || value.Date == DateTimePicker.MinimumDateTime.Date.AddDays(1))
                {
                    value = DateTime.Today.Add(value - DateTimePicker.MinimumDateTime.Date);
                    _Default = false;
                    _InMode = true;
                    dtpTime.Checked = true;
                    UpdateConstraints();
                    SetControlValue(value);
                    RefreshControls();

                    return;
                }
                else
                {
                    // A past absolute time is moved forward by the elapsed span plus one day,
                    // which lands it one day after now; e.g. a value two hours old becomes now
                    // plus 24 hours.
                    if (value < DateTime.Now)
                        value = value.AddDays((DateTime.Now - value).TotalDays + 1);
                }
            }
            // Default sentinels and absolute times go through SetValue, which also leaves interval
            // mode.
            SetValue(value);
        }


        void SetControlValue(DateTime value)
        {
            // Absolute times are clamped to the picker range and, without the date link, to no
            // earlier than GetMinTime; interval entries are written as is because only their time
            // of day is read.
            if (!_InMode)
            {
                if (value > dtpTime.MaxDate)
                    value = dtpTime.MaxDate;
                if (value < dtpTime.MinDate)
                    value = dtpTime.MinDate;
                if (!ShowDate)
                {
                    DateTime now = GetMinTime(DateTime.Now);

                    if (value < now)
                        value = now;
                }
            }
            dtpTime.Value = value;
        }

        DateTime GetUTCValue()
        {
            // The sentinel is returned unconverted so callers can still compare it with
            // DefaultValue.
            return Value == DefaultValue ? Value : Value.ToUniversalTime();
        }


        /// <summary>
        /// Resolves a stored related value: an encoded interval becomes now plus its hours, minutes
        /// and seconds, a past absolute time is pushed forward, and the result is in UTC; both
        /// default sentinels give null.
        /// </summary>
        public static DateTime? ConvertRelatedToRealTime(DateTime value)
        {
            if (value != DateTimePicker.MinimumDateTime && value != DateTimePicker.MaximumDateTime)
            {
                if (value.Date == DateTimePicker.MinimumDateTime.Date || value.Date == DateTimePicker.MinimumDateTime.Date.AddDays(1))
                {
                    DateTime now1 = DateTime.Now;
                    now1 = now1.AddHours(value.Hour);
                    now1 = now1.AddMinutes(value.Minute);
                    value = now1.AddSeconds(value.Second);

                }
                else
                {
                    // One minute of slack before an absolute time counts as past.
                    if (value < DateTime.Now.AddMinutes(-1))
                        value = value.AddDays((DateTime.Now - value).TotalDays + 1);
                }

                return value.ToUniversalTime();
            }

            return null;
        }

        void SetUTCValue(DateTime value)
        {
            // The sentinel is passed through unconverted so SetValue still recognises it as
            // default.
            SetValue(value == DefaultValue ? value : value.ToLocalTime());
        }

        DateTime GetValue()
        {
            DateTime now = DateTime.Now;
            DateTime t = DefaultValue;

            if (!_Default)
            {
                // Interval mode adds the entered hours, minutes and seconds to the later of now
                // and MinimumTime; the picker's date part is ignored.
                t = !_InMode ? dtpTime.Value
                                : GetMinTime(DateTime.Now)
                                        .AddHours(dtpTime.Value.Hour)
                                        .AddMinutes(dtpTime.Value.Minute)
                                        .AddSeconds(dtpTime.Value.Second);
            }
            else
                return t;

            // A time more than a minute behind the floor rolls to the next day; e.g. 09:00 today
            // read at 10:00 becomes 09:00 tomorrow.
            if (t.AddMinutes(1) < GetMinTime(now))
                t = t.AddDays(1);

            return t;

        }

        void SetValue(DateTime value)
        {
            // Either picker bound also counts as default, so such values never reach
            // SetControlValue.
            _Default = value == DefaultValue || value >= DateTimePicker.MaximumDateTime || value <= DateTimePicker.MinimumDateTime;
            _InMode = false;

            if (!_Default)
                SetControlValue(value);

            RefreshControls();
        }

        void FireOnValueChanged()
        {
            if (ValueChanged != null)
                ValueChanged();
        }

        void RefreshControls()
        {
            // hider covers the picker text while default, and the custom format below prints a
            // quoted label instead of a time.
            lbMode.Visible = !_Default;
            dtpTime.Checked = !_Default;
            hider.Visible = _Default;
            this.lbMode.Text = Resources.Localize(this._InMode ? "in:" : "at:");
            if (_Default)
            {
                dtpTime.CustomFormat = "' default'";
            }
            else
            {
                // The leading quoted blanks are literal text before the time; in interval mode the
                // picker's hours, minutes and seconds are shown as the interval length.
                dtpTime.CustomFormat =
                    "'      '" + (_InMode ? "HH 'h' mm 'm' ss 's'"
                                   : CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
            }

            lbDate.BringToFront();
            // The date link shows only for absolute times with ShowDate, and BringToFront keeps it
            // above the picker.
            lbDate.Visible = !_Default && !_InMode && ShowDate;
        }

        private void lbMode_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            _InMode = !_InMode;
            UpdateConstraints();
            // Limits are updated before the seed value is written, because SetControlValue clamps
            // against the picker's current range. Interval mode starts at today 00:01, a
            // one-minute interval; absolute mode starts at the earliest allowed moment.
            SetControlValue(_InMode
                                ? DateTime.Today.AddMinutes(1)
                                : GetMinTime(DateTime.Now));
            dtpTime.Focus();
            RefreshControls();
            ShowModeSwitchHint();
        }

        void UpdateConstraints()
        {
            _suppressValueChanged = true;
            bool checkedState = dtpTime.Checked;

            try
            {
                // Only absolute entry with the date link uses MinimumTime/MaximumTime as picker
                // limits; other modes open the full range so time-of-day entry is never clamped by
                // date.
                if (_InMode == false && ShowDate)
                {
                    if (_MaximumTimeSliding)
                    {
                        DateTime now = DateTime.Now;
                        // The two _MaximumTime terms cancel, leaving the whole days since
                        // _MaxTimeSet; e.g. set Monday 10:00 and checked Wednesday 11:00 gives 2,
                        // so the maximum moves two days later and the base becomes now.
                        int timeSpan =
                            (int) ((_MaximumTime - _MaxTimeSet).TotalDays - (_MaximumTime - now).TotalDays);
                        if (timeSpan > 0)
                        {
                            _MaxTimeSet = now;
                            _MaximumTime = MaximumTime.AddDays(timeSpan);
                        }
                    }

                    dtpTime.MaxDate = _MaximumTime;
                    dtpTime.MinDate = _MinimumTime;
                }
                else
                {
                    dtpTime.MinDate = DateTimePicker.MinimumDateTime;
                    dtpTime.MaxDate = DateTimePicker.MaximumDateTime;
                }

                // A range change can alter the checkbox, so the earlier state is put back.
                if (dtpTime.Checked != checkedState)
                {
                    dtpTime.Checked = checkedState;
                }
            }
            finally
            {
                _suppressValueChanged = false;
            }

            // One update after the suppressed range change, so a value moved by the new limits
            // still reaches ValueChanged.
            ValueOrCheckedStateChanged();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            HideToolTip();
            toolTipSwitch.Hide(this);
            toolTipSwitch.RemoveAll();
        }



        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            HideToolTip();
            toolTipSwitch.Hide(this);
            toolTipSwitch.RemoveAll();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if(!Visible)
                return;

            if (Disposing)
            {
                timer.Enabled = false;
                return;
            }

            // The tooltip spells out what the entry resolves to: the date when it is not today and
            // no date link shows it, plus the absolute time in interval mode.
            if (dtpTime.Focused && !_Default)
            {
                String tt = "";

                if (Value.Date != DateTime.Today && !ShowDate)
                    tt = Value.Date.ToShortDateString();

                if (_InMode)
                    tt += (tt == "" ? "" : " ") + Value.ToLongTimeString();

                if (tt != "")
                    ShowToolTip(tt);
                else
                    HideToolTip();
            }
            else
                HideToolTip();

            // The checkbox disagrees with _Default after the user toggled it;
            // ValueOrCheckedStateChanged adopts the new state.
            if (_Default == dtpTime.Checked)
                ValueOrCheckedStateChanged();

            if (_showSwitchHint == false) {
                toolTipSwitch.Hide(this);
                toolTipSwitch.RemoveAll();
            }
        }

        private void HideToolTip()
        {
            toolTip.Hide(this);
            toolTip.RemoveAll();
        }

        private void ShowToolTip(string tt)
        {
            // Shown above the control, starting at the right edge of the mode link, with a long
            // display time.
            toolTip.Show(tt, this, this.lbMode.Right, -this.Height, 100000);
        }

        private void TimePicker_Load(object sender, EventArgs e)
        {
            // The polling timer runs only at runtime, not in the designer.
            if(!DesignMode)
                timer.Enabled = true;
        }

        private void ShowModeSwitchHint()
        {
            if (_showSwitchHint)
            {
                string hint = _InMode ? "in time interval\nclick for exact time" : "at exact time\nclick for time interval";
                toolTipSwitch.Show(Resources.Localize(hint), this,
                                   lbMode.Left, this.Height + 15, 100000);
            }
        }

        private void llMode_MouseEnter(object sender, EventArgs e)
        {
            _showSwitchHint = true;
            ShowModeSwitchHint();
        }

        private void llMode_MouseLeave(object sender, EventArgs e)
        {
            _showSwitchHint = false;
        }

        /// <summary>
        /// 'i' switches to interval entry and 'a' to absolute entry; the click handler ignores its
        /// arguments, so nulls are passed.
        /// </summary>
        private void dtpTime_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 'i' || e.KeyChar == 'I')
                if (!_InMode) lbMode_LinkClicked(null, null);

            if (e.KeyChar == 'a' || e.KeyChar == 'A')
                if (_InMode) lbMode_LinkClicked(null, null);
        }

        private void SetMaxTime(DateTime maxTime)
        {
            if (maxTime > DateTimePicker.MaximumDateTime)
                maxTime = DateTimePicker.MaximumDateTime;
            // Clamped to the picker's maximum; the sliding base restarts at now.
            _MaximumTime = maxTime;
            _MaxTimeSet = DateTime.Now;
            UpdateConstraints();
        }

        private void SetMinTime(DateTime minTime)
        {
            if (minTime < DateTimePicker.MinimumDateTime)
                minTime = DateTimePicker.MinimumDateTime;
            _MinimumTime = minTime;
            // Raises the maximum to the minimum when the minimum comes within a second of it, so
            // MinDate never exceeds MaxDate when UpdateConstraints applies them.
            if (_MinimumTime >
                _MaximumTime - TimeSpan.FromSeconds(1))
                _MaximumTime = _MinimumTime;
            UpdateConstraints();
            // Re-clamps a current absolute time to the new floor.
            if (!_InMode && !ShowDate && !_Default)
                SetControlValue(Value);
        }

        private void llDate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FillDays(_popupListBox.Value);
            // The popup opens at the date link's top-left corner in screen coordinates.
            _popup.Value.Show(this.lbDate.PointToScreen(Point.Empty));
        }

        private ToolStripDropDown InitPopup()
        {
            var dropDown = new ToolStripDropDown
            {
                Margin = Padding.Empty,
                Padding = Padding.Empty
            };

            // Negative top and bottom margins pull the hosted list box tighter against the
            // drop-down edges.
            var popupListBoxHost = new ToolStripControlHost(_popupListBox.Value)
            {
                Margin = new Padding(0, -1, 0, -2),
                Padding = Padding.Empty
            };

            dropDown.Items.Add(popupListBoxHost);

            return dropDown;
        }

        private ListBox InitPopupListBox()
        {
            var lb = new ListBox
            {
                FormattingEnabled = true
            };
            lb.Format += (s, ee) => ee.Value = FormatDate((DateTime) ee.ListItem);
            lb.KeyDown += (s, ee) =>
                          {
                              if (ee.KeyCode == Keys.Return || ee.KeyCode == Keys.Space)
                                  DateSelected();
                          };
            lb.Click += (s, ee) => DateSelected();
            // Hovering moves the selection, so a click picks the item under the pointer.
            lb.MouseMove += (s, ee) =>
                            {
                                int ind = lb.IndexFromPoint(ee.Location);
                                if (ind != -1)
                                    lb.SelectedIndex = ind;
                            };
            return lb;
        }

        private void DateSelected()
        {
            // Keeps the time of day and swaps in the chosen date; going through Value reapplies
            // clamping and leaves interval mode.
            if (_popupListBox.Value.SelectedItem == null)
                return;
            Value = ((DateTime) _popupListBox.Value.SelectedItem).Date + Value.TimeOfDay;
            _popup.Value.Hide();
        }

        private void FillDays(ListBox lb)
        {
            // Walks forward a day at a time from now, keeping trading days, until the list holds
            // seven entries; the list is emptied first so the days follow the current date.
            lb.Items.Clear();
            for (int i = 0; lb.Items.Count < 7; i++)
            {
                var dTime = DateTime.Now.AddDays(i);
                if (APITools.IsTradingDay(dTime))
                    lb.Items.Add(dTime);
            }
        }

        private string FormatDate(DateTime dt)
        {
            if (dt.Date == DateTime.Now.Date)
                return " today";

            if (dt.Date == DateTime.Now.Date.AddDays(1))
                return " tomorrow";

            return dt.Date.ToString("ddd, MMM dd");
        }

        private void dtpTime_ValueChanged(object sender, EventArgs e)
        {
            if (!this._suppressValueChanged)
            {
                this.ValueOrCheckedStateChanged();
            }
        }

        private void ValueOrCheckedStateChanged()
        {
            lbDate.Text = this.FormatDate(dtpTime.Value.Date);
            bool prevDefault = _Default;


            // If the checkbox no longer matches _Default, adopt it; checking seeds the same
            // starting value as a mode switch and moves focus to the picker.
            if (_Default == dtpTime.Checked)
            {
                _Default = !dtpTime.Checked;
                if (!_Default)
                    SetControlValue(_InMode
                                        ? DateTime.Today.AddMinutes(1)
                                        : GetMinTime(DateTime.Now));
                RefreshControls();
                if (!_Default) dtpTime.Focus();
            }

            // Value is recomputed here, so in interval mode it moves with the clock; ValueChanged
            // fires when it differs from the last reported value or when default was toggled.
            var value = Value;
            var valueChanged =  (value != _oldvalue);

            if (valueChanged || prevDefault != _Default)
            {
                FireOnValueChanged();

                if (valueChanged)
                    _oldvalue = value;
            }
        }
    }
}
