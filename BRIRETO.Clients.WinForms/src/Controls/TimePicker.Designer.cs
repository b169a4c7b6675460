namespace BRIRETO.Clients.WinForms.Controls
{
    partial class TimePicker
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimePicker));
            this.dtpTime = new System.Windows.Forms.DateTimePicker();
            this.lbMode = new System.Windows.Forms.LinkLabel();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.toolTipSwitch = new System.Windows.Forms.ToolTip(this.components);
            this.lbDate = new System.Windows.Forms.LinkLabel();
            this.hider = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // dtpTime
            // 
            resources.ApplyResources(this.dtpTime, "dtpTime");
            this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTime.Name = "dtpTime";
            this.dtpTime.ShowCheckBox = true;
            this.dtpTime.ShowUpDown = true;
            this.dtpTime.ValueChanged += new System.EventHandler(this.dtpTime_ValueChanged);
            this.dtpTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dtpTime_KeyPress);
            // 
            // lbMode
            // 
            resources.ApplyResources(this.lbMode, "lbMode");
            this.lbMode.BackColor = System.Drawing.SystemColors.Window;
            this.lbMode.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lbMode.Name = "lbMode";
            this.lbMode.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lbMode_LinkClicked);
            this.lbMode.MouseEnter += new System.EventHandler(this.llMode_MouseEnter);
            this.lbMode.MouseLeave += new System.EventHandler(this.llMode_MouseLeave);
            // 
            // timer
            // 
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // toolTip
            // 
            this.toolTip.ShowAlways = true;
            // 
            // toolTipSwitch
            // 
            this.toolTipSwitch.AutoPopDelay = 5000000;
            this.toolTipSwitch.InitialDelay = 10;
            this.toolTipSwitch.ReshowDelay = 10;
            this.toolTipSwitch.ShowAlways = true;
            // 
            // lbDate
            // 
            resources.ApplyResources(this.lbDate, "lbDate");
            this.lbDate.BackColor = System.Drawing.SystemColors.Window;
            this.lbDate.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lbDate.Name = "lbDate";
            this.lbDate.TabStop = true;
            this.lbDate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llDate_LinkClicked);
            // 
            // hider
            // 
            resources.ApplyResources(this.hider, "hider");
            this.hider.BackColor = System.Drawing.SystemColors.Window;
            this.hider.Name = "hider";
            // 
            // TimePicker
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.hider);
            this.Controls.Add(this.lbDate);
            this.Controls.Add(this.lbMode);
            this.Controls.Add(this.dtpTime);
            this.MaximumSize = new System.Drawing.Size(284, 20);
            this.MinimumSize = new System.Drawing.Size(134, 20);
            this.Name = "TimePicker";
            this.Load += new System.EventHandler(this.TimePicker_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DateTimePicker dtpTime;
        private System.Windows.Forms.LinkLabel lbMode;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ToolTip toolTipSwitch;
        private System.Windows.Forms.LinkLabel lbDate;
        private System.Windows.Forms.Label hider;
    }
}
