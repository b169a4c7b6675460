using BRIRETO.Clients.WinForms.Controls;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    partial class DefaultOrderDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultOrderDialog));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.gbDO = new System.Windows.Forms.GroupBox();
            this.cbClearAfterSubmit = new System.Windows.Forms.CheckBox();
            this.edQty = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cbFlag = new BRIRETO.Clients.WinForms.Controls.ExtFlagsCombo();
            this.cbType = new BRIRETO.Clients.WinForms.Controls.OrderTypeCombo();
            this.label5 = new System.Windows.Forms.Label();
            this.cbContract = new BRIRETO.Clients.WinForms.Controls.ContractLookup();
            this.label4 = new System.Windows.Forms.Label();
            this.cbSide = new BRIRETO.Clients.WinForms.Controls.OrderSideCombo();
            this.label2 = new System.Windows.Forms.Label();
            this.gbDO.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edQty)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            // 
            // gbDO
            // 
            resources.ApplyResources(this.gbDO, "gbDO");
            this.gbDO.Controls.Add(this.cbClearAfterSubmit);
            this.gbDO.Controls.Add(this.edQty);
            this.gbDO.Controls.Add(this.label3);
            this.gbDO.Controls.Add(this.label6);
            this.gbDO.Controls.Add(this.cbFlag);
            this.gbDO.Controls.Add(this.cbType);
            this.gbDO.Controls.Add(this.label5);
            this.gbDO.Controls.Add(this.cbContract);
            this.gbDO.Controls.Add(this.label4);
            this.gbDO.Controls.Add(this.cbSide);
            this.gbDO.Controls.Add(this.label2);
            this.gbDO.Name = "gbDO";
            this.gbDO.TabStop = false;
            // 
            // cbClearAfterSubmit
            // 
            resources.ApplyResources(this.cbClearAfterSubmit, "cbClearAfterSubmit");
            this.cbClearAfterSubmit.Name = "cbClearAfterSubmit";
            this.cbClearAfterSubmit.UseVisualStyleBackColor = true;
            // 
            // edQty
            // 
            resources.ApplyResources(this.edQty, "edQty");
            this.edQty.Name = "edQty";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // cbFlag
            // 
            this.cbFlag.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbFlag.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbFlag.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbFlag.DropDownHeight = 150;
            this.cbFlag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbFlag, "cbFlag");
            this.cbFlag.Name = "cbFlag";
            // 
            // cbType
            // 
            this.cbType.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbType.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbType.DropDownHeight = 150;
            this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbType.DropDownWidth = 200;
            resources.ApplyResources(this.cbType, "cbType");
            this.cbType.Name = "cbType";
            this.cbType.SelectedValue = default(BRIRETO.Api.Values.Orders.OrderType);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // cbContract
            // 
            this.cbContract.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.cbContract, "cbContract");
            this.cbContract.Name = "cbContract";
            this.cbContract.ToolTip = "";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cbSide
            // 
            this.cbSide.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbSide.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbSide.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbSide.DropDownHeight = 150;
            this.cbSide.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbSide, "cbSide");
            this.cbSide.Name = "cbSide";
            this.cbSide.SelectedValue = default(BRIRETO.Api.Values.Orders.OrderSide);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // DefaultOrderDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbDO);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Name = "DefaultOrderDialog";
            this.gbDO.ResumeLayout(false);
            this.gbDO.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edQty)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox gbDO;
        private System.Windows.Forms.NumericUpDown edQty;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label6;
        private ExtFlagsCombo cbFlag;
        private OrderTypeCombo cbType;
        private System.Windows.Forms.Label label5;
        private ContractLookup cbContract;
        private System.Windows.Forms.Label label4;
        private OrderSideCombo cbSide;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox cbClearAfterSubmit;
    }
}
