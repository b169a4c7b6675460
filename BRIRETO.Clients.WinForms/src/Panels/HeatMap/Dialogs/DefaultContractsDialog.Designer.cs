using BRIRETO.Clients.WinForms.Panels.HeatMap.Views;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap.Dialogs;

partial class DefaultContractsDialog
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            DefaultContracts.ListChanged -= OnListChanged;
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultContractsDialog));
        this.btnPanel = new System.Windows.Forms.Panel();
        this.btnDefaultSubscription = new System.Windows.Forms.Button();
        this.btnCancel = new System.Windows.Forms.Button();
        this.btnOK = new System.Windows.Forms.Button();
        this.lvDefaultContracts = new DefaultContractsListView();
        this.btnPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // btnPanel
        // 
        this.btnPanel.Controls.Add(this.btnDefaultSubscription);
        this.btnPanel.Controls.Add(this.btnCancel);
        this.btnPanel.Controls.Add(this.btnOK);
        resources.ApplyResources(this.btnPanel, "btnPanel");
        this.btnPanel.Name = "btnPanel";
        // 
        // btnDefaultSubscription
        // 
        resources.ApplyResources(this.btnDefaultSubscription, "btnDefaultSubscription");
        this.btnDefaultSubscription.Name = "btnDefaultSubscription";
        this.btnDefaultSubscription.UseVisualStyleBackColor = true;
        this.btnDefaultSubscription.Click += btnDefaultSubscription_Click;
        // 
        // btnCancel
        // 
        resources.ApplyResources(this.btnCancel, "btnCancel");
        this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.UseVisualStyleBackColor = true;
        // 
        // btnOK
        // 
        resources.ApplyResources(this.btnOK, "btnOK");
        this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.btnOK.Name = "btnOK";
        this.btnOK.UseVisualStyleBackColor = true;
        // 
        // lvDefaultContracts
        // 
        this.lvDefaultContracts.AllowColumnReorder = true;
        this.lvDefaultContracts.CustomColor = global::BRIRETO.WinForms.ExtListView.CustomColor.Fore;
        resources.ApplyResources(this.lvDefaultContracts, "lvDefaultContracts");
        this.lvDefaultContracts.FullRowSelect = true;
        this.lvDefaultContracts.Name = "lvDefaultContracts";
        this.lvDefaultContracts.OwnerDraw = true;
        this.lvDefaultContracts.SelectedObject = null;
        this.lvDefaultContracts.SortColumn = "Symbol";
        this.lvDefaultContracts.SortReverse = false;
        this.lvDefaultContracts.UseCompatibleStateImageBehavior = false;
        this.lvDefaultContracts.View = System.Windows.Forms.View.Details;
        this.lvDefaultContracts.VirtualMode = true;
        // 
        // DefaultContractsDialog
        // 
        this.AcceptButton = this.btnOK;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.btnCancel;
        this.Controls.Add(this.lvDefaultContracts);
        this.Controls.Add(this.btnPanel);
        this.Name = "DefaultContractsDialog";
        this.btnPanel.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.Panel btnPanel;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOK;
    private DefaultContractsListView lvDefaultContracts;
    private System.Windows.Forms.Button btnDefaultSubscription;
}
