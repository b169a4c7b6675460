namespace BRIRETO.Clients.WinForms.Controls.OrderTicket
{
    partial class SimpleTicket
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleTicket));
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miLR = new System.Windows.Forms.ToolStripMenuItem();
            this.miTD = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.miItemLR = new System.Windows.Forms.ToolStripMenuItem();
            this.miItemTD = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pnlSide = new System.Windows.Forms.FlowLayoutPanel();
            this.rbBuy = new System.Windows.Forms.RadioButton();
            this.rbSell = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.contractCombo = new BRIRETO.Clients.WinForms.Controls.ContractLookup();
            this.llAddToQuotes = new System.Windows.Forms.LinkLabel();
            this.lbContract = new System.Windows.Forms.Label();
            this.qtyCombo = new BRIRETO.Clients.WinForms.Controls.QuantityEditor();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lbVolume = new System.Windows.Forms.Label();
            this.qeDripQty = new BRIRETO.Clients.WinForms.Controls.QuantityEditor();
            this.qeVolume = new BRIRETO.Clients.WinForms.Controls.QuantityEditor();
            this.lPriceFormat = new System.Windows.Forms.Label();
            this.pedLimit = new BRIRETO.Clients.WinForms.Controls.PriceEditBox();
            this.lblPrice = new System.Windows.Forms.Label();
            this.orderFlagsCombo = new BRIRETO.Clients.WinForms.Controls.OrderFlagsCombo();
            this.label1 = new System.Windows.Forms.Label();
            this.orderTypeCombo = new BRIRETO.Clients.WinForms.Controls.OrderTypeCombo();
            this.label4 = new System.Windows.Forms.Label();
            this.lPriceFormatLabel = new System.Windows.Forms.Label();
            this.lDripQty = new System.Windows.Forms.Label();
            this.pedDelta = new BRIRETO.Clients.WinForms.Controls.PriceEditBox();
            this.pedAux = new BRIRETO.Clients.WinForms.Controls.PriceEditBox();
            this.lblPrice2 = new System.Windows.Forms.Label();
            this.lbDelta = new System.Windows.Forms.Label();
            this.orderTimeEditor = new BRIRETO.Clients.WinForms.Controls.OrderTimeEditor();
            this.commentsPanel = new System.Windows.Forms.Panel();
            this.commentsTextBox = new System.Windows.Forms.TextBox();
            this.commentsLabel = new System.Windows.Forms.Label();
            this.contextMenuStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.pnlSide.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.commentsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miLR,
            this.miTD,
            this.toolStripSeparator1,
            this.miItemLR,
            this.miItemTD});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // miLR
            // 
            this.miLR.Checked = true;
            this.miLR.CheckState = System.Windows.Forms.CheckState.Checked;
            this.miLR.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.miLR.Name = "miLR";
            resources.ApplyResources(this.miLR, "miLR");
            // 
            // miTD
            // 
            this.miTD.Name = "miTD";
            resources.ApplyResources(this.miTD, "miTD");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // miItemLR
            // 
            this.miItemLR.Name = "miItemLR";
            resources.ApplyResources(this.miItemLR, "miItemLR");
            // 
            // miItemTD
            // 
            this.miItemTD.Checked = true;
            this.miItemTD.CheckState = System.Windows.Forms.CheckState.Checked;
            this.miItemTD.Name = "miItemTD";
            resources.ApplyResources(this.miItemTD, "miItemTD");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pnlSide);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // pnlSide
            // 
            resources.ApplyResources(this.pnlSide, "pnlSide");
            this.pnlSide.BackColor = System.Drawing.SystemColors.Control;
            this.pnlSide.Controls.Add(this.rbBuy);
            this.pnlSide.Controls.Add(this.rbSell);
            this.pnlSide.Name = "pnlSide";
            // 
            // rbBuy
            // 
            this.rbBuy.BackColor = System.Drawing.SystemColors.Control;
            this.rbBuy.Checked = true;
            resources.ApplyResources(this.rbBuy, "rbBuy");
            this.rbBuy.Name = "rbBuy";
            this.rbBuy.TabStop = true;
            this.rbBuy.UseVisualStyleBackColor = false;
            this.rbBuy.Click += new System.EventHandler(this.rbBuySell_Click);
            // 
            // rbSell
            // 
            this.rbSell.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.rbSell, "rbSell");
            this.rbSell.Name = "rbSell";
            this.rbSell.UseVisualStyleBackColor = false;
            this.rbSell.Click += new System.EventHandler(this.rbBuySell_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.contractCombo);
            this.groupBox2.Controls.Add(this.llAddToQuotes);
            this.groupBox2.Controls.Add(this.lbContract);
            this.groupBox2.Controls.Add(this.qtyCombo);
            this.groupBox2.Controls.Add(this.label2);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // contractCombo
            // 
            this.contractCombo.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.contractCombo, "contractCombo");
            this.contractCombo.Name = "contractCombo";
            this.contractCombo.SimpleTabStopOrder = true;
            this.contractCombo.SelectedValueChanged += new System.EventHandler(this.contractCombo_SelectedValueChanged);
            // 
            // llAddToQuotes
            // 
            resources.ApplyResources(this.llAddToQuotes, "llAddToQuotes");
            this.llAddToQuotes.Name = "llAddToQuotes";
            this.llAddToQuotes.TabStop = true;
            this.llAddToQuotes.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llAddToQuotes_LinkClicked);
            // 
            // lbContract
            // 
            resources.ApplyResources(this.lbContract, "lbContract");
            this.lbContract.Name = "lbContract";
            // 
            // qtyCombo
            // 
            resources.ApplyResources(this.qtyCombo, "qtyCombo");
            this.qtyCombo.FormattingEnabled = true;
            this.qtyCombo.Items.AddRange(new object[] {
            resources.GetString("qtyCombo.Items"),
            resources.GetString("qtyCombo.Items1"),
            resources.GetString("qtyCombo.Items2"),
            resources.GetString("qtyCombo.Items3"),
            resources.GetString("qtyCombo.Items4"),
            resources.GetString("qtyCombo.Items5"),
            resources.GetString("qtyCombo.Items6"),
            resources.GetString("qtyCombo.Items7")});
            this.qtyCombo.MaxValue = 100;
            this.qtyCombo.Name = "qtyCombo";
            this.qtyCombo.Value = 0;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lbVolume);
            this.groupBox3.Controls.Add(this.qeDripQty);
            this.groupBox3.Controls.Add(this.qeVolume);
            this.groupBox3.Controls.Add(this.lPriceFormat);
            this.groupBox3.Controls.Add(this.pedLimit);
            this.groupBox3.Controls.Add(this.lblPrice);
            this.groupBox3.Controls.Add(this.orderFlagsCombo);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.orderTypeCombo);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.lPriceFormatLabel);
            this.groupBox3.Controls.Add(this.lDripQty);
            this.groupBox3.Controls.Add(this.pedDelta);
            this.groupBox3.Controls.Add(this.pedAux);
            this.groupBox3.Controls.Add(this.lblPrice2);
            this.groupBox3.Controls.Add(this.lbDelta);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // lbVolume
            // 
            resources.ApplyResources(this.lbVolume, "lbVolume");
            this.lbVolume.Name = "lbVolume";
            // 
            // qeDripQty
            // 
            resources.ApplyResources(this.qeDripQty, "qeDripQty");
            this.qeDripQty.FormattingEnabled = true;
            this.qeDripQty.Items.AddRange(new object[] {
            resources.GetString("qeDripQty.Items"),
            resources.GetString("qeDripQty.Items1"),
            resources.GetString("qeDripQty.Items2"),
            resources.GetString("qeDripQty.Items3"),
            resources.GetString("qeDripQty.Items4"),
            resources.GetString("qeDripQty.Items5"),
            resources.GetString("qeDripQty.Items6"),
            resources.GetString("qeDripQty.Items7")});
            this.qeDripQty.MaxValue = 100;
            this.qeDripQty.Name = "qeDripQty";
            this.qeDripQty.Value = 1;
            // 
            // qeVolume
            // 
            resources.ApplyResources(this.qeVolume, "qeVolume");
            this.qeVolume.FormattingEnabled = true;
            this.qeVolume.Items.AddRange(new object[] {
            resources.GetString("qeVolume.Items"),
            resources.GetString("qeVolume.Items1"),
            resources.GetString("qeVolume.Items2"),
            resources.GetString("qeVolume.Items3"),
            resources.GetString("qeVolume.Items4"),
            resources.GetString("qeVolume.Items5"),
            resources.GetString("qeVolume.Items6"),
            resources.GetString("qeVolume.Items7")});
            this.qeVolume.MaxValue = 100;
            this.qeVolume.Name = "qeVolume";
            this.qeVolume.Value = 0;
            // 
            // lPriceFormat
            // 
            resources.ApplyResources(this.lPriceFormat, "lPriceFormat");
            this.lPriceFormat.Name = "lPriceFormat";
            // 
            // pedLimit
            // 
            this.pedLimit.BackColor = System.Drawing.SystemColors.Window;
            this.pedLimit.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.pedLimit, "pedLimit");
            this.pedLimit.MaxValue = 1000000D;
            this.pedLimit.MinValue = -1000000D;
            this.pedLimit.Name = "pedLimit";
            this.pedLimit.Price = 0D;
            // 
            // lblPrice
            // 
            resources.ApplyResources(this.lblPrice, "lblPrice");
            this.lblPrice.Name = "lblPrice";
            // 
            // orderFlagsCombo
            // 
            this.orderFlagsCombo.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.orderFlagsCombo.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.orderFlagsCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.orderFlagsCombo.DropDownHeight = 150;
            this.orderFlagsCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.orderFlagsCombo, "orderFlagsCombo");
            this.orderFlagsCombo.FormattingEnabled = true;
            this.orderFlagsCombo.Name = "orderFlagsCombo";
            this.orderFlagsCombo.SelectedValue = BRIRETO.Api.Values.Orders.OrderFlags.GTC;
            this.orderFlagsCombo.SelectedIndexChanged += new System.EventHandler(this.orderFlagsCombo_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // orderTypeCombo
            // 
            this.orderTypeCombo.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.orderTypeCombo.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.orderTypeCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.orderTypeCombo.DropDownHeight = 150;
            this.orderTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.orderTypeCombo, "orderTypeCombo");
            this.orderTypeCombo.FormattingEnabled = true;
            this.orderTypeCombo.Name = "orderTypeCombo";
            this.orderTypeCombo.SelectedValue = BRIRETO.Api.Values.Orders.OrderType.Market;
            this.orderTypeCombo.SelectedIndexChanged += new System.EventHandler(this.orderTypeCombo_SelectedIndexChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // lPriceFormatLabel
            // 
            resources.ApplyResources(this.lPriceFormatLabel, "lPriceFormatLabel");
            this.lPriceFormatLabel.Name = "lPriceFormatLabel";
            // 
            // lDripQty
            // 
            resources.ApplyResources(this.lDripQty, "lDripQty");
            this.lDripQty.Name = "lDripQty";
            // 
            // pedDelta
            // 
            this.pedDelta.BackColor = System.Drawing.SystemColors.Window;
            this.pedDelta.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.pedDelta, "pedDelta");
            this.pedDelta.MaxValue = 1000000D;
            this.pedDelta.MinValue = 0D;
            this.pedDelta.Name = "pedDelta";
            this.pedDelta.Price = 0D;
            // 
            // pedAux
            // 
            this.pedAux.BackColor = System.Drawing.SystemColors.Window;
            this.pedAux.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.pedAux, "pedAux");
            this.pedAux.MaxValue = 1000000D;
            this.pedAux.MinValue = -1000000D;
            this.pedAux.Name = "pedAux";
            this.pedAux.Price = 0D;
            // 
            // lblPrice2
            // 
            resources.ApplyResources(this.lblPrice2, "lblPrice2");
            this.lblPrice2.Name = "lblPrice2";
            // 
            // lbDelta
            // 
            resources.ApplyResources(this.lbDelta, "lbDelta");
            this.lbDelta.Name = "lbDelta";
            // 
            // orderTimeEditor
            // 
            resources.ApplyResources(this.orderTimeEditor, "orderTimeEditor");
            this.orderTimeEditor.Name = "orderTimeEditor";
            this.orderTimeEditor.ShowEndDate = false;
            this.orderTimeEditor.ShowStartDate = true;
            this.orderTimeEditor.ShowTitlesInLine = false;
            this.orderTimeEditor.TabStop = false;
            // 
            // commentsPanel
            // 
            resources.ApplyResources(this.commentsPanel, "commentsPanel");
            this.commentsPanel.Controls.Add(this.commentsTextBox);
            this.commentsPanel.Controls.Add(this.commentsLabel);
            this.commentsPanel.Name = "commentsPanel";
            // 
            // commentsTextBox
            // 
            resources.ApplyResources(this.commentsTextBox, "commentsTextBox");
            this.commentsTextBox.Name = "commentsTextBox";
            // 
            // commentsLabel
            // 
            resources.ApplyResources(this.commentsLabel, "commentsLabel");
            this.commentsLabel.Name = "commentsLabel";
            // 
            // SimpleTicket
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.commentsPanel);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.orderTimeEditor);
            this.Name = "SimpleTicket";
            this.contextMenuStrip1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.pnlSide.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.commentsPanel.ResumeLayout(false);
            this.commentsPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem miLR;
        private System.Windows.Forms.ToolStripMenuItem miTD;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem miItemLR;
        private System.Windows.Forms.ToolStripMenuItem miItemTD;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.FlowLayoutPanel pnlSide;
        private System.Windows.Forms.RadioButton rbBuy;
        private System.Windows.Forms.RadioButton rbSell;
        private System.Windows.Forms.Label label2;
        private BRIRETO.Clients.WinForms.Controls.QuantityEditor qtyCombo;
        private System.Windows.Forms.Label lbContract;
        private System.Windows.Forms.GroupBox groupBox3;
        private PriceEditBox pedAux;
        private PriceEditBox pedLimit;
        private System.Windows.Forms.Label lblPrice;
        private System.Windows.Forms.Label lblPrice2;
        private OrderFlagsCombo orderFlagsCombo;
        private System.Windows.Forms.Label label1;
        private OrderTypeCombo orderTypeCombo;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lPriceFormat;
        private System.Windows.Forms.Label lPriceFormatLabel;
        private QuantityEditor qeDripQty;
        private System.Windows.Forms.Label lDripQty;
        private QuantityEditor qeVolume;
        private System.Windows.Forms.Label lbVolume;
        private System.Windows.Forms.Label lbDelta;
        private PriceEditBox pedDelta;
        private ContractLookup contractCombo;
        private System.Windows.Forms.LinkLabel llAddToQuotes;
        private OrderTimeEditor orderTimeEditor;
        private System.Windows.Forms.Panel commentsPanel;
        private System.Windows.Forms.TextBox commentsTextBox;
        private System.Windows.Forms.Label commentsLabel;
    }
}
