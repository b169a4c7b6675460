namespace BRIRETO.Clients.Charts.Controls
{
    using System.ComponentModel;
    using System.Windows.Forms;

    partial class HTSTimeframeControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private CheckBox chkChartWide;
        private TimeframeControl timeframeControl;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            var resources = new ComponentResourceManager(typeof(HTSTimeframeControl));
            this.chkChartWide = new CheckBox();
            this.timeframeControl = new TimeframeControl();
            this.SuspendLayout();

            resources.ApplyResources(this.chkChartWide, "chkChartWide");
            this.chkChartWide.Name = "chkChartWide";
            this.chkChartWide.UseVisualStyleBackColor = true;
            this.chkChartWide.CheckedChanged += new System.EventHandler(this.chkChartWide_CheckedChanged);

            this.timeframeControl.HideSessionBoundsCheckbox = false;
            resources.ApplyResources(this.timeframeControl, "timeframeControl");
            this.timeframeControl.Name = "timeframeControl";
            this.timeframeControl.VolumeEnabled = true;

            // 
            // HTSTimeframeControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.timeframeControl);
            this.Controls.Add(this.chkChartWide);
            this.Name = "HTSTimeframeControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
