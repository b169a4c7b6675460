namespace BRIRETO.Clients.WinForms.Controls
{
  partial class OrderTimeEditor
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OrderTimeEditor));
      this.lbEnd = new System.Windows.Forms.Label();
      this.lbStart = new System.Windows.Forms.Label();
      this.groupBox = new System.Windows.Forms.GroupBox();
      this.tpEnd = new TimePicker();
      this.tpStart = new TimePicker();
      this.groupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // lbEnd
      // 
      resources.ApplyResources(this.lbEnd, "lbEnd");
      this.lbEnd.Name = "lbEnd";
      // 
      // lbStart
      // 
      resources.ApplyResources(this.lbStart, "lbStart");
      this.lbStart.Name = "lbStart";
      // 
      // groupBox
      // 
      this.groupBox.Controls.Add(this.tpEnd);
      this.groupBox.Controls.Add(this.tpStart);
      this.groupBox.Controls.Add(this.lbStart);
      this.groupBox.Controls.Add(this.lbEnd);
      this.groupBox.Cursor = System.Windows.Forms.Cursors.Default;
      resources.ApplyResources(this.groupBox, "groupBox");
      this.groupBox.Name = "groupBox";
      this.groupBox.TabStop = false;
      // 
      // tpEnd
      // 
      resources.ApplyResources(this.tpEnd, "tpEnd");
      this.tpEnd.CancelMode = true;
      this.tpEnd.MaximumSize = new System.Drawing.Size(474, 29);
      this.tpEnd.MinimumSize = new System.Drawing.Size(169, 25);
      this.tpEnd.MinimumTime = new System.DateTime(1752, 12, 31, 17, 0, 0, 0);
      this.tpEnd.Name = "tpEnd";
      this.tpEnd.RelatedValue = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
      this.tpEnd.ShowDate = false;
      this.tpEnd.UTCMinimumTime = new System.DateTime(1752, 12, 31, 22, 0, 0, 0);
      this.tpEnd.UTCValue = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
      this.tpEnd.Value = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
      // 
      // tpStart
      // 
      resources.ApplyResources(this.tpStart, "tpStart");
      this.tpStart.CancelMode = false;
      this.tpStart.MaximumSize = new System.Drawing.Size(474, 29);
      this.tpStart.MinimumSize = new System.Drawing.Size(169, 25);
      this.tpStart.MinimumTime = new System.DateTime(1752, 12, 31, 17, 0, 0, 0);
      this.tpStart.Name = "tpStart";
      this.tpStart.RelatedValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
      this.tpStart.ShowDate = false;
      this.tpStart.UTCMinimumTime = new System.DateTime(1752, 12, 31, 22, 0, 0, 0);
      this.tpStart.UTCValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
      this.tpStart.Value = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
      this.tpStart.ValueChanged += new TimePicker.OnValueChangedEvent(this.tpStart_OnValueChanged);
      // 
      // OrderTimeEditor
      // 
      this.Controls.Add(this.groupBox);
      resources.ApplyResources(this, "$this");
      this.Name = "OrderTimeEditor";
      this.groupBox.ResumeLayout(false);
      this.groupBox.PerformLayout();
      this.ResumeLayout(false);
    }

    private TimePicker tpEnd;
    private TimePicker tpStart;
    private System.Windows.Forms.Label lbEnd;
    private System.Windows.Forms.Label lbStart;
    private System.Windows.Forms.GroupBox groupBox;
  }
}
