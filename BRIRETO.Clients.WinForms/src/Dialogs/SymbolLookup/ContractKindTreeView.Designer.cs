using System.ComponentModel;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup
{
  partial class ContractKindTreeView
  {
    private IContainer components;

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BRIRETO.Clients.WinForms.Dialogs.SymbolLookup.ContractKindTreeView));
      this.imageList = new System.Windows.Forms.ImageList(this.components);
      this.SuspendLayout();
      // 
      // imageList
      // 
      this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList.Images.SetKeyName(0, "FolderIcon.png");
      // 
      // ContractKindTreeView
      // 
      this.BackColor = System.Drawing.SystemColors.Control;
      this.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.CheckBoxes = true;
      resources.ApplyResources(this, "$this");
      this.ImageList = this.imageList;
      this.LineColor = System.Drawing.Color.Black;
      this.Scrollable = false;
      this.ShowPlusMinus = false;
      this.ShowRootLines = false;
      this.ResumeLayout(false);

    }

    #endregion

    private ImageList imageList;
  }
}
