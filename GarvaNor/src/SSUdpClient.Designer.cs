namespace GarvaNor
{
  partial class SSUdpClient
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
      this.btnAdd = new System.Windows.Forms.Button();
      this.btnDelete = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.edtPort = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.edtAddress = new System.Windows.Forms.TextBox();
      this.lstConnections = new System.Windows.Forms.ListBox();
      this.edtName = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // btnAdd
      // 
      this.btnAdd.ForeColor = System.Drawing.Color.Black;
      this.btnAdd.Location = new System.Drawing.Point(254, 195);
      this.btnAdd.Name = "btnAdd";
      this.btnAdd.Size = new System.Drawing.Size(100, 23);
      this.btnAdd.TabIndex = 4;
      this.btnAdd.Text = "Add / Resave";
      this.btnAdd.UseVisualStyleBackColor = true;
      this.btnAdd.Visible = false;
      this.btnAdd.Click += new System.EventHandler(this.ButtonAdd_Click);
      // 
      // btnDelete
      // 
      this.btnDelete.ForeColor = System.Drawing.Color.Black;
      this.btnDelete.Location = new System.Drawing.Point(254, 224);
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.Size = new System.Drawing.Size(100, 23);
      this.btnDelete.TabIndex = 5;
      this.btnDelete.Text = "Delete";
      this.btnDelete.UseVisualStyleBackColor = true;
      this.btnDelete.Visible = false;
      this.btnDelete.Click += new System.EventHandler(this.ButtonDelete_Click);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.ForeColor = System.Drawing.Color.White;
      this.label1.Location = new System.Drawing.Point(251, 70);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(26, 13);
      this.label1.TabIndex = 3;
      this.label1.Text = "Port";
      this.label1.Visible = false;
      // 
      // edtPort
      // 
      this.edtPort.Location = new System.Drawing.Point(254, 86);
      this.edtPort.Name = "edtPort";
      this.edtPort.Size = new System.Drawing.Size(100, 20);
      this.edtPort.TabIndex = 2;
      this.edtPort.Visible = false;
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.ForeColor = System.Drawing.Color.White;
      this.label2.Location = new System.Drawing.Point(251, 20);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(45, 13);
      this.label2.TabIndex = 5;
      this.label2.Text = "Address";
      this.label2.Visible = false;
      // 
      // edtAddress
      // 
      this.edtAddress.Location = new System.Drawing.Point(254, 36);
      this.edtAddress.Name = "edtAddress";
      this.edtAddress.Size = new System.Drawing.Size(100, 20);
      this.edtAddress.TabIndex = 1;
      this.edtAddress.Visible = false;
      // 
      // lstConnections
      // 
      this.lstConnections.Dock = System.Windows.Forms.DockStyle.Left;
      this.lstConnections.FormattingEnabled = true;
      this.lstConnections.Location = new System.Drawing.Point(0, 0);
      this.lstConnections.Name = "lstConnections";
      this.lstConnections.Size = new System.Drawing.Size(245, 377);
      this.lstConnections.TabIndex = 10;
      this.lstConnections.SelectedIndexChanged += new System.EventHandler(this.ListConnections_SelectedIndexChanged);
      // 
      // edtName
      // 
      this.edtName.Location = new System.Drawing.Point(254, 139);
      this.edtName.Name = "edtName";
      this.edtName.Size = new System.Drawing.Size(100, 20);
      this.edtName.TabIndex = 3;
      this.edtName.Visible = false;
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.ForeColor = System.Drawing.Color.White;
      this.label3.Location = new System.Drawing.Point(251, 123);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(35, 13);
      this.label3.TabIndex = 13;
      this.label3.Text = "Name";
      this.label3.Visible = false;
      // 
      // SSUdpClient
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.FromArgb(60, 60, 60);
      this.ClientSize = new System.Drawing.Size(370, 377);
      this.Controls.Add(this.edtName);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.lstConnections);
      this.Controls.Add(this.edtAddress);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.edtPort);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.btnDelete);
      this.Controls.Add(this.btnAdd);
      this.ForeColor = System.Drawing.SystemColors.ControlLightLight;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SSUdpClient";
      this.Text = "UDP Sender";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FXUdp_FormClosing);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    private System.Windows.Forms.Button btnAdd;
    private System.Windows.Forms.Button btnDelete;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox edtPort;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox edtAddress;
    private System.Windows.Forms.ListBox lstConnections;
    private System.Windows.Forms.TextBox edtName;
    private System.Windows.Forms.Label label3;
  }
}
