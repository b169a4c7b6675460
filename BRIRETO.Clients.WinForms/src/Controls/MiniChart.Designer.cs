namespace BRIRETO.Clients.WinForms.Controls
{
  partial class MiniChart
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MiniChart));
      this.lbSymbol = new System.Windows.Forms.Label();
      this.lbDescription = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // lbSymbol
      // 
      resources.ApplyResources(this.lbSymbol, "lbSymbol");
      this.lbSymbol.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.lbSymbol.Name = "lbSymbol";
      // 
      // lbDescription
      // 
      resources.ApplyResources(this.lbDescription, "lbDescription");
      this.lbDescription.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.lbDescription.Name = "lbDescription";
      // 
      // MiniChart
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.lbDescription);
      this.Controls.Add(this.lbSymbol);
      this.Name = "MiniChart";
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.Label lbSymbol;
    private System.Windows.Forms.Label lbDescription;
  }
}
