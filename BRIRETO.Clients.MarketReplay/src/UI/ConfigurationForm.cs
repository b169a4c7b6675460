/*
 * Edits a recording configuration in place. OnLoad copies the config into the controls and keeps
 * its schedule in a working field, and Apply writes the controls and that field back, so OK is the
 * only path that changes the config. The schedule checkbox and the link both open the schedule
 * editor and then refresh the link and checkbox from the working field.
 */
using System;
using System.Windows.Forms;

using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Controls.Scheduler;

namespace BRIRETO.Clients.MarketReplay.UI
{
    public class ConfigurationForm : BRIRETO.WinForms.Dialogs.DialogBase
    {
        private readonly MarketReplayConfig _config;
        /// <summary>
        /// Working copy of the schedule, where null means recording on schedule is off; Cancel
        /// drops changes to it because only Apply stores it.
        /// </summary>
        private Schedule _schedule;

        private System.ComponentModel.IContainer components;
        private SessionsPanel sessionsPanel;
        private GroupBox groupBox1;
        private NumericUpDown nudMinRecMin;
        private Label label1;
        private Button btnOK;
        private Button btnCancel;
        private Label label2;
        private Label label3;
        private Label label4;
        private NumericUpDown nudKeepDays;
        private CheckBox chkRealistic;
        private CheckBox chbIndependent;
        private CheckBox chbRecordOnSchedule;
        private LinkLabel scheduleLink;

        public ConfigurationForm()
        {
            InitializeComponent();
        }

        public ConfigurationForm(MarketReplayConfig config)
            : this()
        {
            _config = config;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            sessionsPanel!.Init(_config);

            nudMinRecMin!.Value = _config.MinimumRecordingMinutes;
            nudKeepDays!.Value  = _config.KeepDays;

            chkRealistic!.Checked  = _config.Realistic;
            chbIndependent!.Checked = _config.Independent;

            _schedule = _config.Schedule;
            UpdateSchedulerInfo();
        }

        private void btnOK_Click(object? sender, EventArgs e)
        {
            Apply();
            Close();
        }

        private void btnApply_Click(object? sender, EventArgs e)
        {
            Apply();
        }

        private void btnCancel_Click(object? sender, EventArgs e)
        {
            Close();
        }

        private void Apply()
        {
            // The up-down controls cap both values at 10000, and keep days at 1 or more, so the
            // int casts stay in range.
            _config.MinimumRecordingMinutes = (int)nudMinRecMin!.Value;
            _config.KeepDays                = (int)nudKeepDays!.Value;

            _config.Realistic   = chkRealistic!.Checked;
            _config.Independent = chbIndependent!.Checked;

            _config.Schedule = _schedule;
        }

        private void UpdateSchedulerInfo()
        {
            scheduleLink!.Text = @"(" + (_schedule?.ToString() ?? @"off") + ")";
            // A null schedule shows "(off)", unticks the box and hides the link; any schedule
            // ticks the box and shows the link with the schedule's own text.
            chbRecordOnSchedule!.Checked = scheduleLink.Visible = _schedule != null;
        }

        private void chbRecordOnSchedule_Click(object? sender, EventArgs e)
        {
            // Ticking opens the editor on the current schedule, or on a default of every day with a stop time. If the editor returns null,
            // UpdateSchedulerInfo unticks the box again. Unticking clears the schedule.
            _schedule = chbRecordOnSchedule!.Checked ? Scheduler.GetSchedule(_schedule ?? new Schedule {IsOnceRunSchedule = false, ScheduleKind = ScheduleKind.Daily, UseStopTime = true}) : null; // keep active schedule if any

            UpdateSchedulerInfo();
        }

        private void scheduleLink_LinkClicked(object? sender, LinkLabelLinkClickedEventArgs e)
        {
            // A null result from the editor leaves the current schedule as it was.
            if (Scheduler.GetSchedule(_schedule) is { } schedule)
            {
                _schedule = schedule;
                UpdateSchedulerInfo();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationForm));
            sessionsPanel = new SessionsPanel();
            groupBox1 = new GroupBox();
            nudMinRecMin = new NumericUpDown();
            label1 = new Label();
            btnOK = new Button();
            btnCancel = new Button();
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            nudKeepDays = new NumericUpDown();
            chkRealistic = new CheckBox();
            chbIndependent = new CheckBox();
            chbRecordOnSchedule = new CheckBox();
            scheduleLink = new LinkLabel();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudMinRecMin).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudKeepDays).BeginInit();
            SuspendLayout();
            // 
            // sessionsPanel
            // 
            resources.ApplyResources(sessionsPanel, "sessionsPanel");
            sessionsPanel.Name = "sessionsPanel";
            // 
            // groupBox1
            // 
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Controls.Add(sessionsPanel);
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // nudMinRecMin
            // 
            resources.ApplyResources(nudMinRecMin, "nudMinRecMin");
            nudMinRecMin.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            nudMinRecMin.Name = "nudMinRecMin";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // btnOK
            // 
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Name = "btnOK";
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Click += btnCancel_Click;
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // nudKeepDays
            // 
            resources.ApplyResources(nudKeepDays, "nudKeepDays");
            nudKeepDays.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            nudKeepDays.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            nudKeepDays.Name = "nudKeepDays";
            nudKeepDays.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // chkRealistic
            // 
            resources.ApplyResources(chkRealistic, "chkRealistic");
            chkRealistic.Name = "chkRealistic";
            chkRealistic.UseVisualStyleBackColor = true;
            // 
            // chbIndependent
            // 
            resources.ApplyResources(chbIndependent, "chbIndependent");
            chbIndependent.Name = "chbIndependent";
            chbIndependent.UseVisualStyleBackColor = true;
            // 
            // chbRecordOnSchedule
            // 
            resources.ApplyResources(chbRecordOnSchedule, "chbRecordOnSchedule");
            chbRecordOnSchedule.Name = "chbRecordOnSchedule";
            chbRecordOnSchedule.UseVisualStyleBackColor = true;
            chbRecordOnSchedule.Click += chbRecordOnSchedule_Click;
            // 
            // scheduleLink
            // 
            resources.ApplyResources(scheduleLink, "scheduleLink");
            scheduleLink.Name = "scheduleLink";
            scheduleLink.TabStop = true;
            scheduleLink.LinkClicked += scheduleLink_LinkClicked;
            // 
            // ConfigurationForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            Controls.Add(scheduleLink);
            Controls.Add(chbRecordOnSchedule);
            Controls.Add(chbIndependent);
            Controls.Add(chkRealistic);
            Controls.Add(label3);
            Controls.Add(label4);
            Controls.Add(nudKeepDays);
            Controls.Add(label2);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Controls.Add(label1);
            Controls.Add(nudMinRecMin);
            Controls.Add(groupBox1);
            FormBorderStyle = FormBorderStyle.Sizable;
            KeyPreview = true;
            MaximizeBox = true;
            Name = "ConfigurationForm";
            StoreParameters = false;
            groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)nudMinRecMin).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudKeepDays).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
