using System.Windows.Forms;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    partial class CompoundOrderPreviewDialog
    {
        
        private System.ComponentModel.IContainer components = null;
        
        protected System.Windows.Forms.Label lbOrderDescription;
        protected System.Windows.Forms.Label lOrderDescription;
        protected System.Windows.Forms.Label lAccount;
        private System.Windows.Forms.TableLayoutPanel tlpDescription;
        protected System.Windows.Forms.Label lbCostOfTrade;
        private System.Windows.Forms.Label lCostOfTrade;
        private System.Windows.Forms.Label lNetPrice;
        private System.Windows.Forms.TableLayoutPanel tlpLegsDescription;
        private Panel pnlLine;
        protected Panel pnlSupress;
        protected CheckBox cbSupress;
        public Button btnEdit;
        public System.Windows.Forms.Panel pnlButtons;
        public System.Windows.Forms.Panel panel3;
        public System.Windows.Forms.Panel pnlText;
        public Button btnSubmit;
        protected Label lAccountValue;
        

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
            System.ComponentModel.ComponentResourceManager 
                resources = new System.ComponentModel.ComponentResourceManager(typeof(CompoundOrderPreviewDialog));
            this.lbOrderDescription = new System.Windows.Forms.Label();
            this.lOrderDescription = new System.Windows.Forms.Label();
            this.lAccount = new System.Windows.Forms.Label();
            this.lbCostOfTrade = new System.Windows.Forms.Label();
            this.lCostOfTrade = new System.Windows.Forms.Label();
            this.lNetPrice = new System.Windows.Forms.Label();
            this.tlpLegsDescription = new System.Windows.Forms.TableLayoutPanel();
            this.pnlLine = new System.Windows.Forms.Panel();
            this.tlpDescription = new System.Windows.Forms.TableLayoutPanel();
            this.lAccountValue = new Label();
            this.pnlSupress = new System.Windows.Forms.Panel();
            this.cbSupress = new System.Windows.Forms.CheckBox();
            this.btnSubmit = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.pnlText = new System.Windows.Forms.Panel();
            this.tlpDescription.SuspendLayout();
            this.pnlSupress.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.panel3.SuspendLayout();
            this.pnlText.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbOrderDescription
            // 
            resources.ApplyResources(this.lbOrderDescription, "lbOrderDescription");
            this.lbOrderDescription.Name = "lbOrderDescription";
            // 
            // lOrderDescription
            // 
            resources.ApplyResources(this.lOrderDescription, "lOrderDescription");
            this.lOrderDescription.Name = "lOrderDescription";
            // 
            // lAccount
            // 
            resources.ApplyResources(this.lAccount, "lAccount");
            this.lAccount.Name = "lAccount";
            // 
            // lbCostOfTrade
            // 
            resources.ApplyResources(this.lbCostOfTrade, "lbCostOfTrade");
            this.lbCostOfTrade.Name = "lbCostOfTrade";
            // 
            // lCostOfTrade
            // 
            resources.ApplyResources(this.lCostOfTrade, "lCostOfTrade");
            this.lCostOfTrade.Name = "lCostOfTrade";
            // 
            // lNetPrice
            // 
            resources.ApplyResources(this.lNetPrice, "lNetPrice");
            this.lNetPrice.Name = "lNetPrice";
            //
            // tlpLegsDescription
            // 
            resources.ApplyResources(this.tlpLegsDescription, "tlpLegsDescription");
            this.tlpLegsDescription.Name = "tlpLegsDescription";
            this.tlpDescription.SetRowSpan(this.tlpLegsDescription, 2);
            //
            // pnlLine
            //             
            this.pnlLine.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tlpDescription.SetColumnSpan(this.pnlLine, 2);
            resources.ApplyResources(this.pnlLine, "pnlLine");
            this.pnlLine.Name = "pnlLine";
            // 
            // tlpDescription
            // 
            resources.ApplyResources(this.tlpDescription, "tlpDescription");
            this.tlpDescription.Controls.Add(this.lbOrderDescription, 1, 2);
            this.tlpDescription.Controls.Add(this.lOrderDescription, 1, 3);
            this.tlpDescription.Controls.Add(this.lAccount, 1, 1);
            this.tlpDescription.Controls.Add(this.lbCostOfTrade, 1, 6);
            this.tlpDescription.Controls.Add(this.lCostOfTrade, 2, 6);
            this.tlpDescription.Controls.Add(this.lNetPrice, 2, 4);
            this.tlpDescription.Controls.Add(this.tlpLegsDescription, 2, 2);
            this.tlpDescription.Controls.Add(this.pnlLine, 1, 5);
            this.tlpDescription.Controls.Add(lAccountValue, 2, 1);
            this.tlpDescription.Name = "tlpDescription";

            // 
            // lAccountValue
            // 
            resources.ApplyResources(this.lAccountValue, "lAccountValue");
            this.lAccountValue.Name = "lAccountValue";
            //
            // pnlSupress
            //
            resources.ApplyResources(this.pnlSupress, "pnlSupress");
            pnlSupress.Controls.Add(cbSupress);
            this.pnlSupress.Name = "pnlSupress";
            //
            // cbSupress
            // 
            resources.ApplyResources(this.cbSupress, "cbSupress");
            this.cbSupress.Name = "cbSupress";
            this.cbSupress.UseVisualStyleBackColor = true;
            //
            // btnSubmit
            //
            this.btnSubmit.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnSubmit, "btnSubmit");
            this.btnSubmit.Name = "btnSubmit";            
            //
            // btnEdit
            //        
            this.btnEdit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";            
            //
            // pnlButtons
            //
            this.pnlButtons.Controls.Add(this.btnSubmit);
            this.pnlButtons.Controls.Add(this.btnEdit);
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Name = "pnlButtons";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.pnlButtons);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // pnlText
            // 
            this.pnlText.Controls.Add(this.tlpDescription);
            resources.ApplyResources(this.pnlText, "pnlText");
            this.pnlText.Name = "pnlText";
            // 
            // CompoundOrderPreviewDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlText);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.pnlSupress);
            this.KeyPreview = true;
            this.Name = "CompoundOrderPreviewDialog";
            this.StoreParameters = false;
            this.KeyDown += CompoundOrderPreviewDialog_KeyDown;
            this.tlpDescription.ResumeLayout(false);
            this.tlpDescription.PerformLayout();
            this.pnlSupress.ResumeLayout(false);
            this.pnlSupress.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.pnlText.ResumeLayout(false);
            this.pnlText.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        
    }
}
