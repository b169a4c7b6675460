namespace BRIRETO.Clients.WinForms.Controls {
  using System;

  partial class NumberPad {
    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NumberPad));
      this.btnZero = new System.Windows.Forms.Button();
      this.btnDefault = new System.Windows.Forms.Button();
      this.btnNumber1 = new System.Windows.Forms.Button();
      this.btnNumber2 = new System.Windows.Forms.Button();
      this.btnNumber3 = new System.Windows.Forms.Button();
      this.btnNumber5 = new System.Windows.Forms.Button();
      this.btnNumber6 = new System.Windows.Forms.Button();
      this.btnNumber8 = new System.Windows.Forms.Button();
      this.btnNumber7 = new System.Windows.Forms.Button();
      this.btnNumber9 = new System.Windows.Forms.Button();
      System.Windows.Forms.Button btnNumber4 = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // btnNumber4
      // 
      resources.ApplyResources(btnNumber4, "btnNumber4");
      btnNumber4.Name = "btnNumber4";
      btnNumber4.TabStop = false;
      btnNumber4.Click += new System.EventHandler(this.buttonN_Click);
      // 
      // btnZero
      // 
      resources.ApplyResources(this.btnZero, "btnZero");
      this.btnZero.Name = "btnZero";
      this.btnZero.TabStop = false;
      this.btnZero.Click += new System.EventHandler(this.btnZero_Click);
      // 
      // btnDefault
      // 
      resources.ApplyResources(this.btnDefault, "btnDefault");
      this.btnDefault.Name = "btnDefault";
      this.btnDefault.TabStop = false;
      this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
      // 
      // btnNumber1
      // 
      resources.ApplyResources(this.btnNumber1, "btnNumber1");
      this.btnNumber1.Name = "btnNumber1";
      this.btnNumber1.TabStop = false;
      this.btnNumber1.Click += new System.EventHandler(this.buttonN_Click);
      // 
      // btnNumber2
      // 
      resources.ApplyResources(this.btnNumber2, "btnNumber2");
      this.btnNumber2.Name = "btnNumber2";
      this.btnNumber2.TabStop = false;
      this.btnNumber2.Click += new System.EventHandler(this.buttonN_Click);
      // 
      // btnNumber3
      // 
      resources.ApplyResources(this.btnNumber3, "btnNumber3");
      this.btnNumber3.Name = "btnNumber3";
      this.btnNumber3.TabStop = false;
      this.btnNumber3.Click += new System.EventHandler(this.buttonN_Click);
      // 
      // btnNumber5
      // 
      resources.ApplyResources(this.btnNumber5, "btnNumber5");
      this.btnNumber5.Name = "btnNumber5";
      this.btnNumber5.TabStop = false;
      this.btnNumber5.Click += new System.EventHandler(this.buttonN_Click);
      // 
      // btnNumber6
      // 
      resources.ApplyResources(this.btnNumber6, "btnNumber6");
      this.btnNumber6.Name = "btnNumber6";
      this.btnNumber6.TabStop = false;
      this.btnNumber6.Click += new System.EventHandler(this.buttonN_Click);
      // 
      // btnNumber8
      // 
      resources.ApplyResources(this.btnNumber8, "btnNumber8");
      this.btnNumber8.Name = "btnNumber8";
      this.btnNumber8.TabStop = false;
      this.btnNumber8.Click += new System.EventHandler(this.buttonN_Click);
      // 
      // btnNumber7
      // 
      resources.ApplyResources(this.btnNumber7, "btnNumber7");
      this.btnNumber7.Name = "btnNumber7";
      this.btnNumber7.TabStop = false;
      this.btnNumber7.Click += new System.EventHandler(this.buttonN_Click);
      // 
      // btnNumber9
      // 
      resources.ApplyResources(this.btnNumber9, "btnNumber9");
      this.btnNumber9.Name = "btnNumber9";
      this.btnNumber9.TabStop = false;
      this.btnNumber9.Click += new System.EventHandler(this.buttonN_Click);
      // 
      // NumberPad
      // 
      this.Controls.Add(this.btnNumber1);
      this.Controls.Add(this.btnDefault);
      this.Controls.Add(this.btnZero);
      this.Controls.Add(this.btnNumber2);
      this.Controls.Add(this.btnNumber3);
      this.Controls.Add(btnNumber4);
      this.Controls.Add(this.btnNumber5);
      this.Controls.Add(this.btnNumber6);
      this.Controls.Add(this.btnNumber8);
      this.Controls.Add(this.btnNumber7);
      this.Controls.Add(this.btnNumber9);
      this.Name = "NumberPad";
      resources.ApplyResources(this, "$this");
      this.Load += new System.EventHandler(this.NumberPad_Load);
      this.ResumeLayout(false);

    }

    #endregion

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private System.Windows.Forms.Button btnZero;
    private System.Windows.Forms.Button btnDefault;
    private System.Windows.Forms.Button btnNumber1;
    private System.Windows.Forms.Button btnNumber2;
    private System.Windows.Forms.Button btnNumber3;
    private System.Windows.Forms.Button btnNumber5;
    private System.Windows.Forms.Button btnNumber6;
    private System.Windows.Forms.Button btnNumber8;
    private System.Windows.Forms.Button btnNumber7;
    private System.Windows.Forms.Button btnNumber9;
    private readonly System.ComponentModel.Container components  ;
  }
}
