namespace BRIRETO.Clients.WinForms.Dialogs
{
    partial class CreateResendingABDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateResendingABDialog));
            this.lbMessage = new System.Windows.Forms.Label();
            this.btYes = new System.Windows.Forms.Button();
            this.btNo = new System.Windows.Forms.Button();
            this.bt = new System.Windows.Forms.Button();
            this.chbSave = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbName = new System.Windows.Forms.ComboBox();
            this.lbRejected = new System.Windows.Forms.Label();
            this.lbAccepted = new System.Windows.Forms.Label();
            this.lbTotalQty = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lvAccepted = new AllocBlockItemsListView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lvRejected = new AllocBlockItemsListView();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbMessage
            // 
            resources.ApplyResources(this.lbMessage, "lbMessage");
            this.lbMessage.Name = "lbMessage";
            // 
            // btYes
            // 
            resources.ApplyResources(this.btYes, "btYes");
            this.btYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btYes.Name = "btYes";
            this.btYes.UseVisualStyleBackColor = true;
            // 
            // btNo
            // 
            resources.ApplyResources(this.btNo, "btNo");
            this.btNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btNo.Name = "btNo";
            this.btNo.UseVisualStyleBackColor = true;
            // 
            // bt
            // 
            resources.ApplyResources(this.bt, "bt");
            this.bt.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.bt.Name = "bt";
            this.bt.UseVisualStyleBackColor = true;
            // 
            // chbSave
            // 
            resources.ApplyResources(this.chbSave, "chbSave");
            this.chbSave.Name = "chbSave";
            this.chbSave.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cbName
            // 
            resources.ApplyResources(this.cbName, "cbName");
            this.cbName.FormattingEnabled = true;
            this.cbName.Name = "cbName";
            // 
            // lbRejected
            // 
            resources.ApplyResources(this.lbRejected, "lbRejected");
            this.lbRejected.Name = "lbRejected";
            // 
            // lbAccepted
            // 
            resources.ApplyResources(this.lbAccepted, "lbAccepted");
            this.lbAccepted.Name = "lbAccepted";
            // 
            // lbTotalQty
            // 
            resources.ApplyResources(this.lbTotalQty, "lbTotalQty");
            this.lbTotalQty.Name = "lbTotalQty";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lvAccepted);
            this.panel2.Controls.Add(this.lbAccepted);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // lvAccepted
            // 
            this.lvAccepted.AllowColumnReorder = true;
            this.lvAccepted.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
            resources.ApplyResources(this.lvAccepted, "lvAccepted");
            this.lvAccepted.FullRowSelect = true;
            this.lvAccepted.HideSelection = false;
            this.lvAccepted.Name = "lvAccepted";
            this.lvAccepted.SelectedObject = null;
            this.lvAccepted.SortColumn = "AllocationBlockItem";
            this.lvAccepted.SortReverse = false;
            this.lvAccepted.UseCompatibleStateImageBehavior = false;
            this.lvAccepted.View = System.Windows.Forms.View.Details;
            this.lvAccepted.VirtualMode = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lvRejected);
            this.panel1.Controls.Add(this.lbRejected);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // lvRejected
            // 
            this.lvRejected.AllowColumnReorder = true;
            this.lvRejected.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
            resources.ApplyResources(this.lvRejected, "lvRejected");
            this.lvRejected.FullRowSelect = true;
            this.lvRejected.HideSelection = false;
            this.lvRejected.Name = "lvRejected";
            this.lvRejected.SelectedObject = null;
            this.lvRejected.SortColumn = "AllocationBlockItem";
            this.lvRejected.SortReverse = false;
            this.lvRejected.UseCompatibleStateImageBehavior = false;
            this.lvRejected.View = System.Windows.Forms.View.Details;
            this.lvRejected.VirtualMode = true;
            // 
            // CreateResendingABDialog
            // 
            this.AcceptButton = this.btYes;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btNo;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.lbTotalQty);
            this.Controls.Add(this.cbName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.chbSave);
            this.Controls.Add(this.bt);
            this.Controls.Add(this.btNo);
            this.Controls.Add(this.btYes);
            this.Controls.Add(this.lbMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "CreateResendingABDialog";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lbMessage;
        private System.Windows.Forms.Button btYes;
        private System.Windows.Forms.Button btNo;
        private System.Windows.Forms.Button bt;
        private System.Windows.Forms.CheckBox chbSave;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbName;
        private System.Windows.Forms.Label lbRejected;
        private System.Windows.Forms.Label lbAccepted;
        private System.Windows.Forms.Label lbTotalQty;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private AllocBlockItemsListView lvAccepted;
        private AllocBlockItemsListView lvRejected;
    }
}
