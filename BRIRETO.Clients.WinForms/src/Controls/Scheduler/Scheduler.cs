/*
 * Edits a Schedule through radio buttons, pickers, combos and the week/month selectors. Each
 * control handler writes one field of the private working copy, then RaiseScheduleChanged notifies
 * listeners and rebuilds the read-only summary from Schedule.ToString(). SetSchedule loads a clone
 * into the controls with m_isInitMode set, so the handlers that fire in cascade stay quiet; it
 * then re-runs the layout handlers and raises the event once. GetSchedule hands out a clone, so
 * callers never hold the working copy. The cbPeriod item index is cast straight to ScheduleKind,
 * so the item order must match the enum order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Controls.Scheduler
{
    public class Scheduler : UserControl
    {
        private System.Windows.Forms.RadioButton rbOnce;
        private System.Windows.Forms.RadioButton rbEvery;
        private System.Windows.Forms.DateTimePicker dtpOnceDate;
        private System.Windows.Forms.NumericUpDown edPeriod;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dtpStartTime;
        private WeekDaySelector weekDaySelector;
        private System.Windows.Forms.Panel pnPeriodicSchedule;
        private System.Windows.Forms.Label lbMinutes;
        private System.Windows.Forms.NumericUpDown edMinutes;
        private System.Windows.Forms.ComboBox cbPeriod;
        private System.Windows.Forms.Panel pnWeekly;
        private System.Windows.Forms.Panel pnMonthly;
        private System.Windows.Forms.Panel pnEmpty;
        private System.Windows.Forms.ComboBox cdMonthConcreteWeekNumber;
        private System.Windows.Forms.RadioButton rbConcreteWeekday;
        private System.Windows.Forms.RadioButton rbSelectedDays;
        private WeekDayCombo cbWeekDays;
        private System.Windows.Forms.DateTimePicker dtpStopTime;
        private System.Windows.Forms.CheckBox chbStopTime;
        private System.Windows.Forms.Label lbStopTime;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown edDay;
        private MonthSelector monthSelector;
        private System.Windows.Forms.TextBox edDescription;
        private System.Windows.Forms.GroupBox gb;

        /// <summary>
        /// This working copy is what every handler edits; SetSchedule replaces it and GetSchedule
        /// only hands out clones.
        /// </summary>
        private Schedule m_schedule = new Schedule();
        /// <summary>
        /// While this is true, RaiseScheduleChanged does nothing, and the period and month-day
        /// handlers skip writing to the schedule.
        /// </summary>
        private bool m_isInitMode = false;

        public Scheduler()
        {
            this.InitializeComponent();

            // Set default values on non-visual fields
            this.weekDaySelector.SelectedWeekdaysPattern.SetAll(false);
            // Only bit 5 of the weekday pattern is left set as the default selection.
            this.weekDaySelector.SelectedWeekdaysPattern.Set(5, true);
            this.weekDaySelector.UpdatePattern();
            m_schedule.ActiveWeekDays = this.weekDaySelector.SelectedWeekdaysPattern;

            this.cdMonthConcreteWeekNumber.SelectedIndex = 0;
            this.rbOnce.Checked = m_schedule.IsOnceRunSchedule;
            // Setting the index fires cbPeriod_SelectedIndexChanged outside init mode, so
            // ScheduleChanged can already fire from the constructor.
            this.InitialScheduleKind = ScheduleKind.Daily;
            this.rbSelectedDays.Checked = true;
            this.ShowStopTime = false;
            // The summary is set here because handlers raise only when a value actually differs,
            // and the defaults may not have changed anything.
            this.edDescription.Text = m_schedule.ToString();
        }

        [Category("Scheduler")]
        public ScheduleKind InitialScheduleKind
        {
            get
            {
                // An index of -1, meaning nothing is selected, would cast to a kind outside the
                // listed items.
                return (ScheduleKind)cbPeriod.SelectedIndex;
            }
            set
            {
                this.cbPeriod.SelectedIndex = (int)value;
            }
        }

        [Category("Scheduler")]
        public bool ShowStopTime
        {
            get
            {
                // WinForms reports Visible as false while any parent is hidden, even after this
                // was set to true.
                return this.dtpStopTime.Visible;
            }
            set
            {
                // The check box, picker and label are hidden together; the schedule's UseStopTime
                // is left unchanged.
                this.chbStopTime.Visible = this.dtpStopTime.Visible = this.lbStopTime.Visible = value;
            }
        }

        [Category("Scheduler")]
        public string Caption
        {
            get
            {
                return this.gb.Text;
            }
            set
            {
                this.gb.Text = value;
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // The same size is returned whatever size is proposed.
            return new Size(339, 272);
        }

        public event EventHandler ScheduleChanged;

        #region Public Methods
        public void SetSchedule(Schedule schedule)
        {
            // A null argument loads a fresh default Schedule; otherwise a clone is stored, so
            // later edits never reach the caller's object.
            if (schedule == null)
                m_schedule = new Schedule();
            else
                m_schedule = (Schedule)schedule.Clone();

            // The empty panel goes to the front first; cbPeriod_SelectedIndexChanged later brings
            // the Monthly or Weekly panel forward if needed.
            this.pnEmpty.BringToFront();
            this.m_isInitMode = true;
            SetTimePickerValue(dtpOnceDate, m_schedule.OnceDate);
            // Minimum is set before Value because NumericUpDown throws when Value is below
            // Minimum; only Daily allows a period of 0.
            edPeriod.Minimum = m_schedule.ScheduleKind == ScheduleKind.Daily ? 0 : 1;
            edPeriod.Value = m_schedule.PeriodItems;
            edMinutes.Value = m_schedule.PeriodMinutes;
            // The index must be within the five combo items, or the assignment throws.
            cdMonthConcreteWeekNumber.SelectedIndex = m_schedule.MonthConcreteWeekNumber;
            SetTimePickerValue(dtpStartTime, m_schedule.StartTime);
            SetTimePickerValue(dtpStopTime, m_schedule.StopTime);
            rbOnce.Checked = m_schedule.IsOnceRunSchedule;
            rbEvery.Checked = !rbOnce.Checked;
            chbStopTime.Checked = m_schedule.UseStopTime;
            this.cbWeekDays.SelectedItem = m_schedule.MonthConcreteWeekDay;
            this.edDay.Value = m_schedule.MonthDay;
            this.weekDaySelector.SetPattern(m_schedule.ActiveWeekDays);
            this.monthSelector.SetPattern(m_schedule.ActiveMonths);
            // The kind is applied after the panel data; in init mode the period handler leaves the
            // schedule's kind untouched.
            cbPeriod.SelectedIndex = (int)m_schedule.ScheduleKind;
            rbSelectedDays.Checked = m_schedule.IsConcreteMonthDaySchedule;
            rbConcreteWeekday.Checked = !rbSelectedDays.Checked;
            // These handlers are called directly because assigning a control its current value
            // raises no change event, and the enabled and visible states would stay stale.
            this.chbStopTime_CheckedChanged(null, null);
            cbPeriod_SelectedIndexChanged(null, null);
            rbOnce_CheckedChanged(null, null);
            this.m_isInitMode = false;
            // One notification and summary refresh follow the whole load, once init mode is off.
            RaiseScheduleChanged();
        }

        private void SetTimePickerValue(DateTimePicker timePicker, DateTime time)
        {
            // Only the lower bound is clamped: a date earlier than the picker accepts is raised to
            // DateTimePicker.MinimumDateTime instead of throwing.
            timePicker.Value = time >= DateTimePicker.MinimumDateTime
                                 ? time
                                 : DateTimePicker.MinimumDateTime;
        }

        public Schedule GetSchedule()
        {
            // A clone is returned so callers cannot change the working copy behind the control.
            return (Schedule)m_schedule.Clone();
        }

        public Boolean IsValid
        {
            get
            {
                return this.GetSchedule().IsValid;
            }
             
        }

        public String GetInvalidPart()
        {
            return this.GetSchedule().GetInvalidPart();
        }



        #endregion

        #region Event Handling
        /// <summary>
        /// Both rbOnce and rbEvery use this handler, so a switch runs it twice; the comparison
        /// below makes the second run leave the schedule alone.
        /// </summary>
        private void rbOnce_CheckedChanged(object sender, EventArgs e)
        {
            this.dtpOnceDate.Enabled = this.rbOnce.Checked;
            this.pnPeriodicSchedule.Enabled = this.rbEvery.Checked;

            if (this.m_schedule.IsOnceRunSchedule != rbOnce.Checked)
            {
                m_schedule.IsOnceRunSchedule = rbOnce.Checked;
                RaiseScheduleChanged();
            }
        }

        private void RaiseScheduleChanged()
        {
            if (this.m_isInitMode)
                return;

            if (ScheduleChanged != null)
            {
                // Listeners receive a null sender and null args, not this control.
                ScheduleChanged(null, null);
            }
            // The summary is rebuilt after listeners run, and never in init mode.
            this.edDescription.Text = m_schedule.ToString();
        }

        private void cbPeriod_SelectedIndexChanged(object sender, EventArgs e)
        {
            ScheduleKind selectedKind = (ScheduleKind)cbPeriod.SelectedIndex;

            // Minutes appear only for Hourly, and cbPeriod then shrinks to its MinimumSize to make
            // room; other kinds use its MaximumSize.
            bool isHourly = this.lbMinutes.Visible = selectedKind == ScheduleKind.Hourly;
            this.edMinutes.Visible = isHourly;
            this.cbPeriod.Size = isHourly ? this.cbPeriod.MinimumSize : this.cbPeriod.MaximumSize;
            this.edPeriod.Enabled = selectedKind != ScheduleKind.Monthly;
           
            // The empty panel goes in front first, then Monthly or Weekly covers it; Hourly and
            // Daily leave it showing.
            this.pnEmpty.BringToFront();
            if (selectedKind == ScheduleKind.Monthly)
                this.pnMonthly.BringToFront();

            if (selectedKind == ScheduleKind.Weekly)
                this.pnWeekly.BringToFront();

            // Raising Minimum above the current Value makes NumericUpDown move Value up, which
            // fires edPeriod_ValueChanged: a Daily period of 0 becomes 1 on switching to Weekly.
            this.edPeriod.Minimum = selectedKind == ScheduleKind.Daily ? 0 : 1;
            // Called so the month-day and weekday controls get the enabled state that matches the
            // radio buttons.
            this.rbSelectedDays_CheckedChanged(null, null);

            if (m_schedule.ScheduleKind != selectedKind && !m_isInitMode)
            {
                m_schedule.ScheduleKind = selectedKind;
                RaiseScheduleChanged();
            }
        }

        /// <summary>
        /// Both monthly radio buttons share this handler: the day field is enabled for selected
        /// days, and the week number and weekday combos for a concrete weekday.
        /// </summary>
        private void rbSelectedDays_CheckedChanged(object sender, EventArgs e)
        {
            this.edDay.Enabled =   rbSelectedDays.Checked;
            this.cdMonthConcreteWeekNumber.Enabled = this.cbWeekDays.Enabled = rbConcreteWeekday.Checked;

            if (m_schedule.IsConcreteMonthDaySchedule != rbSelectedDays.Checked && !m_isInitMode)
            {
                m_schedule.IsConcreteMonthDaySchedule = rbSelectedDays.Checked;
                RaiseScheduleChanged();
            }
        }

        /// <summary>
        /// Unlike the compare-first handlers, this one always writes UseStopTime and always raises,
        /// even when nothing changed.
        /// </summary>
        private void chbStopTime_CheckedChanged(object sender, EventArgs e)
        {
            this.lbStopTime.Enabled = this.dtpStopTime.Enabled = this.chbStopTime.Checked;
            m_schedule.UseStopTime = this.chbStopTime.Checked;
            RaiseScheduleChanged();
        }

        private void weekDaySelector_ValueChanged(object sender, EventArgs e)
        {
            // The whole weekday pattern is replaced on every change.
            m_schedule.ActiveWeekDays = this.weekDaySelector.SelectedWeekdaysPattern;
            RaiseScheduleChanged();
        }

        private void edDay_ValueChanged(object sender, EventArgs e)
        {
            // The designer limits edDay to 1-31.
            m_schedule.MonthDay = (int)this.edDay.Value;
            RaiseScheduleChanged();
        }

        private void dtpOnceTime_ValueChanged(object sender, EventArgs e)
        {
            m_schedule.OnceDate = this.dtpOnceDate.Value;
            RaiseScheduleChanged();
        }

        private void dtpStartTime_ValueChanged(object sender, EventArgs e)
        {
            m_schedule.StartTime = this.dtpStartTime.Value;
            RaiseScheduleChanged();
        }

        private void edPeriod_ValueChanged(object sender, EventArgs e)
        {
            m_schedule.PeriodItems = (int)this.edPeriod.Value;
            RaiseScheduleChanged();
        }

        private void edMinutes_ValueChanged(object sender, EventArgs e)
        {
            // The designer caps edMinutes at 59.
            m_schedule.PeriodMinutes = (int)this.edMinutes.Value;
            RaiseScheduleChanged();
        }

        private void dtpStopTime_ValueChanged(object sender, EventArgs e)
        {
            m_schedule.StopTime = this.dtpStopTime.Value;
            RaiseScheduleChanged();
        }

        private void cdMonthConcreteWeekNumber_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Writes and raises only on a real change, so re-selecting the same week number stays
            // silent.
            if (m_schedule.MonthConcreteWeekNumber != this.cdMonthConcreteWeekNumber.SelectedIndex)
            {
                m_schedule.MonthConcreteWeekNumber = this.cdMonthConcreteWeekNumber.SelectedIndex;
                RaiseScheduleChanged();
            }
        }

        private void cbWeekDays_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_schedule.MonthConcreteWeekDay != this.cbWeekDays.SelectedValue)
            {
                m_schedule.MonthConcreteWeekDay = this.cbWeekDays.SelectedValue;
                RaiseScheduleChanged();
            }
        }

        private void monthSelector_ValueChanged(object sender, EventArgs e)
        {
            // The whole month pattern is replaced on every change.
            m_schedule.ActiveMonths = this.monthSelector.SelectedMonthsPattern;
            RaiseScheduleChanged();
        }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BRIRETO.Clients.WinForms.Controls.Scheduler.Scheduler));
          this.rbOnce = new System.Windows.Forms.RadioButton();
          this.rbEvery = new System.Windows.Forms.RadioButton();
          this.dtpOnceDate = new System.Windows.Forms.DateTimePicker();
          this.edPeriod = new System.Windows.Forms.NumericUpDown();
          this.label1 = new System.Windows.Forms.Label();
          this.dtpStartTime = new System.Windows.Forms.DateTimePicker();
          this.pnPeriodicSchedule = new System.Windows.Forms.Panel();
          this.lbMinutes = new System.Windows.Forms.Label();
          this.edMinutes = new System.Windows.Forms.NumericUpDown();
          this.cbPeriod = new System.Windows.Forms.ComboBox();
          this.pnMonthly = new System.Windows.Forms.Panel();
          this.monthSelector = new BRIRETO.Clients.WinForms.Controls.Scheduler.MonthSelector();
          this.label3 = new System.Windows.Forms.Label();
          this.label2 = new System.Windows.Forms.Label();
          this.edDay = new System.Windows.Forms.NumericUpDown();
          this.cbWeekDays = new BRIRETO.Clients.WinForms.Controls.Scheduler.WeekDayCombo();
          this.rbConcreteWeekday = new System.Windows.Forms.RadioButton();
          this.rbSelectedDays = new System.Windows.Forms.RadioButton();
          this.cdMonthConcreteWeekNumber = new System.Windows.Forms.ComboBox();
          this.pnEmpty = new System.Windows.Forms.Panel();
          this.pnWeekly = new System.Windows.Forms.Panel();
          this.weekDaySelector = new BRIRETO.Clients.WinForms.Controls.Scheduler.WeekDaySelector();
          this.lbStopTime = new System.Windows.Forms.Label();
          this.dtpStopTime = new System.Windows.Forms.DateTimePicker();
          this.chbStopTime = new System.Windows.Forms.CheckBox();
          this.edDescription = new System.Windows.Forms.TextBox();
          this.gb = new System.Windows.Forms.GroupBox();
          ((System.ComponentModel.ISupportInitialize)(this.edPeriod)).BeginInit();
          this.pnPeriodicSchedule.SuspendLayout();
          ((System.ComponentModel.ISupportInitialize)(this.edMinutes)).BeginInit();
          this.pnMonthly.SuspendLayout();
          ((System.ComponentModel.ISupportInitialize)(this.edDay)).BeginInit();
          this.pnWeekly.SuspendLayout();
          this.gb.SuspendLayout();
          this.SuspendLayout();
          // 
          // rbOnce
          // 
          resources.ApplyResources(this.rbOnce, "rbOnce");
          this.rbOnce.Name = "rbOnce";
          this.rbOnce.TabStop = true;
          this.rbOnce.UseVisualStyleBackColor = true;
          this.rbOnce.CheckedChanged += new System.EventHandler(this.rbOnce_CheckedChanged);
          // 
          // rbEvery
          // 
          resources.ApplyResources(this.rbEvery, "rbEvery");
          this.rbEvery.Name = "rbEvery";
          this.rbEvery.TabStop = true;
          this.rbEvery.UseVisualStyleBackColor = true;
          this.rbEvery.CheckedChanged += new System.EventHandler(this.rbOnce_CheckedChanged);
          // 
          // dtpOnceDate
          // 
          resources.ApplyResources(this.dtpOnceDate, "dtpOnceDate");
          this.dtpOnceDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
          this.dtpOnceDate.Name = "dtpOnceDate";
          this.dtpOnceDate.ValueChanged += new System.EventHandler(this.dtpOnceTime_ValueChanged);
          // 
          // edPeriod
          // 
          resources.ApplyResources(this.edPeriod, "edPeriod");
          this.edPeriod.Name = "edPeriod";
          this.edPeriod.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
          this.edPeriod.ValueChanged += new System.EventHandler(this.edPeriod_ValueChanged);
          // 
          // label1
          // 
          resources.ApplyResources(this.label1, "label1");
          this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
          this.label1.Name = "label1";
          // 
          // dtpStartTime
          // 
          this.dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
          resources.ApplyResources(this.dtpStartTime, "dtpStartTime");
          this.dtpStartTime.Name = "dtpStartTime";
          this.dtpStartTime.ShowUpDown = true;
          this.dtpStartTime.ValueChanged += new System.EventHandler(this.dtpStartTime_ValueChanged);
          // 
          // pnPeriodicSchedule
          // 
          this.pnPeriodicSchedule.Controls.Add(this.lbMinutes);
          this.pnPeriodicSchedule.Controls.Add(this.edMinutes);
          this.pnPeriodicSchedule.Controls.Add(this.cbPeriod);
          this.pnPeriodicSchedule.Controls.Add(this.edPeriod);
          this.pnPeriodicSchedule.Controls.Add(this.pnMonthly);
          this.pnPeriodicSchedule.Controls.Add(this.pnEmpty);
          this.pnPeriodicSchedule.Controls.Add(this.pnWeekly);
          resources.ApplyResources(this.pnPeriodicSchedule, "pnPeriodicSchedule");
          this.pnPeriodicSchedule.Name = "pnPeriodicSchedule";
          // 
          // lbMinutes
          // 
          resources.ApplyResources(this.lbMinutes, "lbMinutes");
          this.lbMinutes.Name = "lbMinutes";
          // 
          // edMinutes
          // 
          resources.ApplyResources(this.edMinutes, "edMinutes");
          this.edMinutes.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
          this.edMinutes.Name = "edMinutes";
          this.edMinutes.ValueChanged += new System.EventHandler(this.edMinutes_ValueChanged);
          // 
          // cbPeriod
          // 
          this.cbPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
          this.cbPeriod.FormattingEnabled = true;
          this.cbPeriod.Items.AddRange(new object[] {
            resources.GetString("cbPeriod.Items"),
            resources.GetString("cbPeriod.Items1"),
            resources.GetString("cbPeriod.Items2"),
            resources.GetString("cbPeriod.Items3")});
          resources.ApplyResources(this.cbPeriod, "cbPeriod");
          this.cbPeriod.Name = "cbPeriod";
          this.cbPeriod.SelectedIndexChanged += new System.EventHandler(this.cbPeriod_SelectedIndexChanged);
          // 
          // pnMonthly
          // 
          this.pnMonthly.Controls.Add(this.monthSelector);
          this.pnMonthly.Controls.Add(this.label3);
          this.pnMonthly.Controls.Add(this.label2);
          this.pnMonthly.Controls.Add(this.edDay);
          this.pnMonthly.Controls.Add(this.cbWeekDays);
          this.pnMonthly.Controls.Add(this.rbConcreteWeekday);
          this.pnMonthly.Controls.Add(this.rbSelectedDays);
          this.pnMonthly.Controls.Add(this.cdMonthConcreteWeekNumber);
          resources.ApplyResources(this.pnMonthly, "pnMonthly");
          this.pnMonthly.Name = "pnMonthly";
          // 
          // monthSelector
          // 
          resources.ApplyResources(this.monthSelector, "monthSelector");
          this.monthSelector.Name = "monthSelector";
          this.monthSelector.ValueChanged += new System.EventHandler(this.monthSelector_ValueChanged);
          // 
          // label3
          // 
          resources.ApplyResources(this.label3, "label3");
          this.label3.Name = "label3";
          // 
          // label2
          // 
          resources.ApplyResources(this.label2, "label2");
          this.label2.Name = "label2";
          // 
          // edDay
          // 
          resources.ApplyResources(this.edDay, "edDay");
          this.edDay.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
          this.edDay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
          this.edDay.Name = "edDay";
          this.edDay.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
          this.edDay.ValueChanged += new System.EventHandler(this.edDay_ValueChanged);
          // 
          // cbWeekDays
          // 
          this.cbWeekDays.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
          this.cbWeekDays.DisabledForeColor = System.Drawing.SystemColors.GrayText;
          this.cbWeekDays.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
          this.cbWeekDays.DropDownHeight = 150;
          this.cbWeekDays.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
          this.cbWeekDays.FormattingEnabled = true;
          resources.ApplyResources(this.cbWeekDays, "cbWeekDays");
          this.cbWeekDays.Name = "cbWeekDays";
          this.cbWeekDays.SelectedValue = System.DayOfWeek.Sunday;
          this.cbWeekDays.SelectedIndexChanged += new System.EventHandler(this.cbWeekDays_SelectedIndexChanged);
          // 
          // rbConcreteWeekday
          // 
          resources.ApplyResources(this.rbConcreteWeekday, "rbConcreteWeekday");
          this.rbConcreteWeekday.Name = "rbConcreteWeekday";
          this.rbConcreteWeekday.TabStop = true;
          this.rbConcreteWeekday.UseVisualStyleBackColor = true;
          this.rbConcreteWeekday.CheckedChanged += new System.EventHandler(this.rbSelectedDays_CheckedChanged);
          // 
          // rbSelectedDays
          // 
          resources.ApplyResources(this.rbSelectedDays, "rbSelectedDays");
          this.rbSelectedDays.Name = "rbSelectedDays";
          this.rbSelectedDays.TabStop = true;
          this.rbSelectedDays.UseVisualStyleBackColor = true;
          this.rbSelectedDays.CheckedChanged += new System.EventHandler(this.rbSelectedDays_CheckedChanged);
          // 
          // cdMonthConcreteWeekNumber
          // 
          this.cdMonthConcreteWeekNumber.FormattingEnabled = true;
          this.cdMonthConcreteWeekNumber.Items.AddRange(new object[] {
            resources.GetString("cdMonthConcreteWeekNumber.Items"),
            resources.GetString("cdMonthConcreteWeekNumber.Items1"),
            resources.GetString("cdMonthConcreteWeekNumber.Items2"),
            resources.GetString("cdMonthConcreteWeekNumber.Items3"),
            resources.GetString("cdMonthConcreteWeekNumber.Items4")});
          resources.ApplyResources(this.cdMonthConcreteWeekNumber, "cdMonthConcreteWeekNumber");
          this.cdMonthConcreteWeekNumber.Name = "cdMonthConcreteWeekNumber";
          this.cdMonthConcreteWeekNumber.SelectedIndexChanged += new System.EventHandler(this.cdMonthConcreteWeekNumber_SelectedIndexChanged);
          // 
          // pnEmpty
          // 
          resources.ApplyResources(this.pnEmpty, "pnEmpty");
          this.pnEmpty.Name = "pnEmpty";
          // 
          // pnWeekly
          // 
          this.pnWeekly.Controls.Add(this.weekDaySelector);
          resources.ApplyResources(this.pnWeekly, "pnWeekly");
          this.pnWeekly.Name = "pnWeekly";
          // 
          // weekDaySelector
          // 
          resources.ApplyResources(this.weekDaySelector, "weekDaySelector");
          this.weekDaySelector.Name = "weekDaySelector";
          this.weekDaySelector.ValueChanged += new System.EventHandler(this.weekDaySelector_ValueChanged);
          // 
          // lbStopTime
          // 
          resources.ApplyResources(this.lbStopTime, "lbStopTime");
          this.lbStopTime.Name = "lbStopTime";
          // 
          // dtpStopTime
          // 
          this.dtpStopTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
          resources.ApplyResources(this.dtpStopTime, "dtpStopTime");
          this.dtpStopTime.Name = "dtpStopTime";
          this.dtpStopTime.ShowUpDown = true;
          this.dtpStopTime.ValueChanged += new System.EventHandler(this.dtpStopTime_ValueChanged);
          // 
          // chbStopTime
          // 
          resources.ApplyResources(this.chbStopTime, "chbStopTime");
          this.chbStopTime.Name = "chbStopTime";
          this.chbStopTime.UseVisualStyleBackColor = true;
          this.chbStopTime.CheckedChanged += new System.EventHandler(this.chbStopTime_CheckedChanged);
          // 
          // edDescription
          // 
          this.edDescription.BackColor = System.Drawing.SystemColors.Control;
          this.edDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
          this.edDescription.Cursor = System.Windows.Forms.Cursors.Default;
          resources.ApplyResources(this.edDescription, "edDescription");
          this.edDescription.Name = "edDescription";
          this.edDescription.ReadOnly = true;
          // 
          // gb
          // 
          this.gb.Controls.Add(this.edDescription);
          this.gb.Controls.Add(this.lbStopTime);
          this.gb.Controls.Add(this.dtpStopTime);
          this.gb.Controls.Add(this.rbEvery);
          this.gb.Controls.Add(this.chbStopTime);
          this.gb.Controls.Add(this.pnPeriodicSchedule);
          this.gb.Controls.Add(this.dtpOnceDate);
          this.gb.Controls.Add(this.rbOnce);
          this.gb.Controls.Add(this.label1);
          this.gb.Controls.Add(this.dtpStartTime);
          resources.ApplyResources(this.gb, "gb");
          this.gb.Name = "gb";
          this.gb.TabStop = false;
          // 
          // Scheduler
          // 
          resources.ApplyResources(this, "$this");
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.Controls.Add(this.gb);
          this.Name = "Scheduler";
          ((System.ComponentModel.ISupportInitialize)(this.edPeriod)).EndInit();
          this.pnPeriodicSchedule.ResumeLayout(false);
          this.pnPeriodicSchedule.PerformLayout();
          ((System.ComponentModel.ISupportInitialize)(this.edMinutes)).EndInit();
          this.pnMonthly.ResumeLayout(false);
          this.pnMonthly.PerformLayout();
          ((System.ComponentModel.ISupportInitialize)(this.edDay)).EndInit();
          this.pnWeekly.ResumeLayout(false);
          this.gb.ResumeLayout(false);
          this.gb.PerformLayout();
          this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
