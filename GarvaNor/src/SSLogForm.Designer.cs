namespace GarvaNor
{
  partial class SSLogForm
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

    #region Windows Form Designer generated code
    private void InitializeComponent()
    {
      this.LogTextBox = new System.Windows.Forms.TextBox();
      this.chkEnabled = new System.Windows.Forms.CheckBox();
      this.panel1 = new System.Windows.Forms.Panel();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // LogTextBox
      // 
      this.LogTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.LogTextBox.Location = new System.Drawing.Point(0, 40);
      this.LogTextBox.Multiline = true;
      this.LogTextBox.Name = "LogTextBox";
      this.LogTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.LogTextBox.Size = new System.Drawing.Size(600, 731);
      this.LogTextBox.TabIndex = 72;
      this.LogTextBox.WordWrap = false;
      this.LogTextBox.DoubleClick += new System.EventHandler(this.LogTextBox_DoubleClick);
      // 
      // chkEnabled
      // 
      this.chkEnabled.AutoSize = true;
      this.chkEnabled.Checked = true;
      this.chkEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkEnabled.Location = new System.Drawing.Point(12, 12);
      this.chkEnabled.Name = "chkEnabled";
      this.chkEnabled.Size = new System.Drawing.Size(65, 17);
      this.chkEnabled.TabIndex = 73;
      this.chkEnabled.Text = "Enabled";
      this.chkEnabled.UseVisualStyleBackColor = true;
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.chkEnabled);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel1.Location = new System.Drawing.Point(0, 0);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(600, 40);
      this.panel1.TabIndex = 74;
      // 
      // SSLogForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(600, 771);
      this.Controls.Add(this.LogTextBox);
      this.Controls.Add(this.panel1);
      this.Name = "SSLogForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "SSLog";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SSLog_FormClosing);
      this.Load += new System.EventHandler(this.SSLog_Load);
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    private System.Windows.Forms.TextBox LogTextBox;
    private System.Windows.Forms.CheckBox chkEnabled;
    private System.Windows.Forms.Panel panel1;
  }
}
