namespace GarvaNor
{
  partial class SSUdpListener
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
      this.btnConnect = new System.Windows.Forms.Button();
      this.btnDisconnect = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.chkLogFeed = new System.Windows.Forms.CheckBox();
      this.txtPort = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // btnConnect
      // 
      this.btnConnect.Location = new System.Drawing.Point(12, 12);
      this.btnConnect.Name = "btnConnect";
      this.btnConnect.Size = new System.Drawing.Size(75, 23);
      this.btnConnect.TabIndex = 0;
      this.btnConnect.Text = "Connect";
      this.btnConnect.UseVisualStyleBackColor = true;
      this.btnConnect.Click += new System.EventHandler(this.ConnectButton_Click);
      // 
      // btnDisconnect
      // 
      this.btnDisconnect.Location = new System.Drawing.Point(12, 41);
      this.btnDisconnect.Name = "btnDisconnect";
      this.btnDisconnect.Size = new System.Drawing.Size(75, 23);
      this.btnDisconnect.TabIndex = 1;
      this.btnDisconnect.Text = "Disconnect";
      this.btnDisconnect.UseVisualStyleBackColor = true;
      this.btnDisconnect.Click += new System.EventHandler(this.DisconnectButton_Click);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(135, 17);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(57, 13);
      this.label1.TabIndex = 2;
      this.label1.Text = "Listen Port";
      // 
      // chkLogFeed
      // 
      this.chkLogFeed.AutoSize = true;
      this.chkLogFeed.Location = new System.Drawing.Point(138, 45);
      this.chkLogFeed.Name = "chkLogFeed";
      this.chkLogFeed.Size = new System.Drawing.Size(71, 17);
      this.chkLogFeed.TabIndex = 3;
      this.chkLogFeed.Text = "Log Feed";
      this.chkLogFeed.UseVisualStyleBackColor = true;
      this.chkLogFeed.Visible = false;
      // 
      // txtPort
      // 
      this.txtPort.Location = new System.Drawing.Point(198, 14);
      this.txtPort.Name = "txtPort";
      this.txtPort.Size = new System.Drawing.Size(100, 20);
      this.txtPort.TabIndex = 4;
      this.txtPort.Text = "5432";
      // 
      // SSUdpListener
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(341, 84);
      this.Controls.Add(this.txtPort);
      this.Controls.Add(this.chkLogFeed);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.btnDisconnect);
      this.Controls.Add(this.btnConnect);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.MinimizeBox = false;
      this.Name = "SSUdpListener";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "UDP Listener";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SSUdp_FormClosing);
      this.Load += new System.EventHandler(this.SSUdpListener_Load);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    private System.Windows.Forms.Button btnConnect;
    private System.Windows.Forms.Button btnDisconnect;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.CheckBox chkLogFeed;
    private System.Windows.Forms.TextBox txtPort;
  }
}
