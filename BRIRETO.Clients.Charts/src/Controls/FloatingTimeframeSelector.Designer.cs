namespace BRIRETO.Clients.Charts.Controls
{
    using System.ComponentModel;
    using System.Windows.Forms;

    partial class FloatingTimeframeSelector
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private Label lblTimeframe;
        private Label lblTimeframeValue;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FloatingTimeframeSelector));
            this.lblTimeframe = new Label();
            this.lblTimeframeValue = new Label();
            this.SuspendLayout();
            // 
            // lblTimeframe
            // 
            resources.ApplyResources(this.lblTimeframe, "lblTimeframe");
            this.lblTimeframe.Name = "lblTimeframe";
            // 
            // lblTimeframeValue
            // 
            resources.ApplyResources(this.lblTimeframeValue, "lblTimeframeValue");
            this.lblTimeframeValue.Name = "lblTimeframeValue";
            // 
            // FloatingTimeframeSelector
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.lblTimeframeValue);
            this.Controls.Add(this.lblTimeframe);
            this.Name = "FloatingTimeframeSelector";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
