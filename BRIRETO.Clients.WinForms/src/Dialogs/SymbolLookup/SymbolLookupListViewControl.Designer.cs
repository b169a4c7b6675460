using System.ComponentModel;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup
{
  partial class SymbolLookupListViewControl<T, TExtList, TDropDownView, TListView>
  {
    private IContainer components;

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BRIRETO.Clients.WinForms.Dialogs.SymbolLookup.SymbolLookupListViewControl<T, TExtList, TDropDownView, TListView>));
      this.btGo = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // btGo
      // 
      resources.ApplyResources(this.btGo, "btGo");
      this.btGo.Name = "btGo";
      this.btGo.UseVisualStyleBackColor = true;
      this.btGo.Click += new System.EventHandler(this.btGo_Click);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // edSearchText
      // 
      resources.ApplyResources(this.edSearchText, "edSearchText");
      this.edSearchText.Name = "edSearchText";
      this.edSearchText.PopulateOnLostFocus = false;
      this.edSearchText.SelectedObject = default(T);
      this.edSearchText.TextChanged += new System.EventHandler(this.edSearchText_TextChanged);
      this.edSearchText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.edSearchText_KeyDown);
      // 
      // lvContracts
      // 
      this.lvContracts.AllowColumnReorder = true;
      resources.ApplyResources(this.lvContracts, "lvContracts");
      this.lvContracts.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
      this.lvContracts.FullRowSelect = true;
      this.lvContracts.MultiSelect = false;
      this.lvContracts.Name = "lvContracts";
      this.lvContracts.SelectedObject = default(T);
      this.lvContracts.SortColumn = "Symbol";
      this.lvContracts.SortReverse = false;
      this.lvContracts.UseCompatibleStateImageBehavior = false;
      this.lvContracts.View = System.Windows.Forms.View.Details;
      this.lvContracts.VirtualMode = true;
      this.lvContracts.SelectedObjectsChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
      this.lvContracts.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
      this.lvContracts.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView_KeyDown);
      this.lvContracts.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseDoubleClick);
      // 
      // SymbolLookupListViewControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.btGo);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.edSearchText);
      this.Controls.Add(this.lvContracts);
      this.Name = "SymbolLookupListViewControl";
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
    private BRIRETO.WinForms.Controls.LookupTextBox<T, TExtList, TDropDownView> edSearchText;
    private Label label1;
    private Button btGo;
    private BRIRETO.WinForms.ExtListView.ExtListView<T, TExtList, TListView> lvContracts;
  }
}
