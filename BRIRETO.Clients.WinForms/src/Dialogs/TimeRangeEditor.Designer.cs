namespace BRIRETO.Clients.WinForms.Dialogs
{
    partial class TimeRangeEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeRangeEditor));
            this.btOk = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.gbOnDays = new System.Windows.Forms.GroupBox();
            this.dtpTimeTo = new System.Windows.Forms.DateTimePicker();
            this.weekDaySelector = new BRIRETO.Clients.WinForms.Controls.Scheduler.WeekDaySelector();
            this.label2 = new System.Windows.Forms.Label();
            this.lbFrom = new System.Windows.Forms.Label();
            this.dtpTimeFrom = new System.Windows.Forms.DateTimePicker();
            this.btReset = new System.Windows.Forms.Button();
            this.gbSingleRange = new System.Windows.Forms.GroupBox();
            this.cbWeekdayTo = new BRIRETO.Clients.WinForms.Controls.Scheduler.WeekDayCombo();
            this.cbWeekdayFrom = new BRIRETO.Clients.WinForms.Controls.Scheduler.WeekDayCombo();
            this.dtpWeekTimeTo = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.dtpWeekTimeFrom = new System.Windows.Forms.DateTimePicker();
            this.rbSingleRange = new System.Windows.Forms.RadioButton();
            this.rbOnDays = new System.Windows.Forms.RadioButton();
            this.gbOnDays.SuspendLayout();
            this.gbSingleRange.SuspendLayout();
            this.SuspendLayout();
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // gbOnDays
            // 
            this.gbOnDays.Controls.Add(this.dtpTimeTo);
            this.gbOnDays.Controls.Add(this.weekDaySelector);
            this.gbOnDays.Controls.Add(this.label2);
            this.gbOnDays.Controls.Add(this.lbFrom);
            this.gbOnDays.Controls.Add(this.dtpTimeFrom);
            resources.ApplyResources(this.gbOnDays, "gbOnDays");
            this.gbOnDays.Name = "gbOnDays";
            this.gbOnDays.TabStop = false;
            // 
            // dtpTimeTo
            // 
            this.dtpTimeTo.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.dtpTimeTo, "dtpTimeTo");
            this.dtpTimeTo.Name = "dtpTimeTo";
            this.dtpTimeTo.ShowUpDown = true;
            // 
            // weekDaySelector
            // 
            resources.ApplyResources(this.weekDaySelector, "weekDaySelector");
            this.weekDaySelector.Name = "weekDaySelector";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lbFrom
            // 
            resources.ApplyResources(this.lbFrom, "lbFrom");
            this.lbFrom.Name = "lbFrom";
            // 
            // dtpTimeFrom
            // 
            this.dtpTimeFrom.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.dtpTimeFrom, "dtpTimeFrom");
            this.dtpTimeFrom.Name = "dtpTimeFrom";
            this.dtpTimeFrom.ShowUpDown = true;
            // 
            // btReset
            // 
            resources.ApplyResources(this.btReset, "btReset");
            this.btReset.Name = "btReset";
            this.btReset.UseVisualStyleBackColor = true;
            this.btReset.Click += new System.EventHandler(this.btReset_Click);
            // 
            // gbSingleRange
            // 
            this.gbSingleRange.Controls.Add(this.cbWeekdayTo);
            this.gbSingleRange.Controls.Add(this.cbWeekdayFrom);
            this.gbSingleRange.Controls.Add(this.dtpWeekTimeTo);
            this.gbSingleRange.Controls.Add(this.label1);
            this.gbSingleRange.Controls.Add(this.label3);
            this.gbSingleRange.Controls.Add(this.dtpWeekTimeFrom);
            resources.ApplyResources(this.gbSingleRange, "gbSingleRange");
            this.gbSingleRange.Name = "gbSingleRange";
            this.gbSingleRange.TabStop = false;
            // 
            // cbWeekdayTo
            // 
            this.cbWeekdayTo.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbWeekdayTo.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbWeekdayTo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbWeekdayTo.DropDownHeight = 150;
            this.cbWeekdayTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbWeekdayTo.FormattingEnabled = true;
            resources.ApplyResources(this.cbWeekdayTo, "cbWeekdayTo");
            this.cbWeekdayTo.Name = "cbWeekdayTo";
            this.cbWeekdayTo.SelectedValue = System.DayOfWeek.Sunday;
            // 
            // cbWeekdayFrom
            // 
            this.cbWeekdayFrom.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbWeekdayFrom.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbWeekdayFrom.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbWeekdayFrom.DropDownHeight = 150;
            this.cbWeekdayFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbWeekdayFrom.FormattingEnabled = true;
            resources.ApplyResources(this.cbWeekdayFrom, "cbWeekdayFrom");
            this.cbWeekdayFrom.Name = "cbWeekdayFrom";
            this.cbWeekdayFrom.SelectedValue = System.DayOfWeek.Sunday;
            // 
            // dtpWeekTimeTo
            // 
            this.dtpWeekTimeTo.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.dtpWeekTimeTo, "dtpWeekTimeTo");
            this.dtpWeekTimeTo.Name = "dtpWeekTimeTo";
            this.dtpWeekTimeTo.ShowUpDown = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // dtpWeekTimeFrom
            // 
            this.dtpWeekTimeFrom.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.dtpWeekTimeFrom, "dtpWeekTimeFrom");
            this.dtpWeekTimeFrom.Name = "dtpWeekTimeFrom";
            this.dtpWeekTimeFrom.ShowUpDown = true;
            // 
            // rbSingleRange
            // 
            resources.ApplyResources(this.rbSingleRange, "rbSingleRange");
            this.rbSingleRange.Name = "rbSingleRange";
            this.rbSingleRange.UseVisualStyleBackColor = true;
            this.rbSingleRange.CheckedChanged += new System.EventHandler(this.rbRangeType_CheckedChanged);
            // 
            // rbOnDays
            // 
            resources.ApplyResources(this.rbOnDays, "rbOnDays");
            this.rbOnDays.Name = "rbOnDays";
            this.rbOnDays.UseVisualStyleBackColor = true;
            this.rbOnDays.CheckedChanged += new System.EventHandler(this.rbRangeType_CheckedChanged);
            // 
            // TimeRangeEditor
            // 
            this.AcceptButton = this.btOk;
            this.CancelButton = this.btCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.rbOnDays);
            this.Controls.Add(this.rbSingleRange);
            this.Controls.Add(this.gbSingleRange);
            this.Controls.Add(this.btReset);
            this.Controls.Add(this.gbOnDays);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOk);
            this.Name = "TimeRangeEditor";
            this.gbOnDays.ResumeLayout(false);
            this.gbOnDays.PerformLayout();
            this.gbSingleRange.ResumeLayout(false);
            this.gbSingleRange.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btOk;
        private System.Windows.Forms.Button btCancel;
        private BRIRETO.Clients.WinForms.Controls.Scheduler.WeekDaySelector weekDaySelector;
        private System.Windows.Forms.GroupBox gbOnDays;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lbFrom;
        private System.Windows.Forms.DateTimePicker dtpTimeTo;
        private System.Windows.Forms.DateTimePicker dtpTimeFrom;
        private System.Windows.Forms.Button btReset;
        private System.Windows.Forms.GroupBox gbSingleRange;
        private System.Windows.Forms.DateTimePicker dtpWeekTimeTo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DateTimePicker dtpWeekTimeFrom;
        private System.Windows.Forms.RadioButton rbSingleRange;
        private System.Windows.Forms.RadioButton rbOnDays;
        private BRIRETO.Clients.WinForms.Controls.Scheduler.WeekDayCombo cbWeekdayTo;
        private BRIRETO.Clients.WinForms.Controls.Scheduler.WeekDayCombo cbWeekdayFrom;
    }
}
