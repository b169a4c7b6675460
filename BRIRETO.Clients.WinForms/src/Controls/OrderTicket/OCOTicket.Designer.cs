using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.ExtCombo;

namespace BRIRETO.Clients.WinForms.Controls.OrderTicket
{
#pragma warning disable 1591
    partial class OCOTicket
   {
      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;
      private LinkLabel llAddToQuotes;
      private Label lbFactor1;
      private PriceEditBox factor2;
      private PriceEditBox factor1;
      private Label label4;
      private Label lblParam2;
      private Label lblParam1;
      private Label lbPrice1;
      private OrderSideCombo cbSellBuy1;
      private Label label2;
      private OrderSideCombo cbSellBuy2;
      private ExtFlagsCombo orderFlagsCombo;
      private QuantityEditor qeDripQty2;
      private PriceEditBox pedLimit2;
      private PriceEditBox pedLimit1;
      private OrderTypeCombo orderTypeCombo2;
      private Label lblType;
      private OrderTypeCombo orderTypeCombo1;
      private Label lblContract;
      private Label lblOCO2;
      private Label lblOCO1;
      private ContractLookup contractCombo1;
      private Label lblQty;
      private QuantityEditor qtyCombo;
      private PriceEditBox pedAux2;
      private QuantityEditor qeDripQty1;
      private PriceEditBox pedAux1;
      private Label lbPrice2;
      private GroupBox groupBox1;
      private GroupBox groupBox2;
      private OrderTimeEditor orderTimeEditor;
      private Label lbFactor2;
      private TextBox edSymbolText;
      private Panel commentsPanel;
      private TextBox commentsTextBox;
      private Label commentsLabel;

      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
            components.Dispose();
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OCOTicket));
         this.llAddToQuotes = new System.Windows.Forms.LinkLabel();
         this.lbFactor1 = new System.Windows.Forms.Label();
         this.label4 = new System.Windows.Forms.Label();
         this.lblParam2 = new System.Windows.Forms.Label();
         this.lblParam1 = new System.Windows.Forms.Label();
         this.lbPrice1 = new System.Windows.Forms.Label();
         this.label2 = new System.Windows.Forms.Label();
         this.lblType = new System.Windows.Forms.Label();
         this.lblContract = new System.Windows.Forms.Label();
         this.lblOCO2 = new System.Windows.Forms.Label();
         this.lblOCO1 = new System.Windows.Forms.Label();
         this.lblQty = new System.Windows.Forms.Label();
         this.lbPrice2 = new System.Windows.Forms.Label();
         this.groupBox1 = new System.Windows.Forms.GroupBox();
         this.qtyCombo = new BRIRETO.Clients.WinForms.Controls.QuantityEditor();
         this.orderFlagsCombo = new ExtFlagsCombo();
         this.groupBox2 = new System.Windows.Forms.GroupBox();
         this.edSymbolText = new System.Windows.Forms.TextBox();
         this.contractCombo1 = new BRIRETO.Clients.WinForms.Controls.ContractLookup();
         this.lbFactor2 = new System.Windows.Forms.Label();
         this.pedAux1 = new BRIRETO.Clients.WinForms.Controls.PriceEditBox();
         this.qeDripQty1 = new BRIRETO.Clients.WinForms.Controls.QuantityEditor();
         this.pedAux2 = new BRIRETO.Clients.WinForms.Controls.PriceEditBox();
         this.orderTypeCombo1 = new BRIRETO.Clients.WinForms.Controls.OrderTypeCombo();
         this.factor2 = new BRIRETO.Clients.WinForms.Controls.PriceEditBox();
         this.orderTypeCombo2 = new BRIRETO.Clients.WinForms.Controls.OrderTypeCombo();
         this.factor1 = new BRIRETO.Clients.WinForms.Controls.PriceEditBox();
         this.pedLimit1 = new BRIRETO.Clients.WinForms.Controls.PriceEditBox();
         this.pedLimit2 = new BRIRETO.Clients.WinForms.Controls.PriceEditBox();
         this.qeDripQty2 = new BRIRETO.Clients.WinForms.Controls.QuantityEditor();
         this.cbSellBuy2 = new BRIRETO.Clients.WinForms.Controls.OrderSideCombo();
         this.cbSellBuy1 = new BRIRETO.Clients.WinForms.Controls.OrderSideCombo();
         this.orderTimeEditor = new BRIRETO.Clients.WinForms.Controls.OrderTimeEditor();
         this.commentsPanel = new System.Windows.Forms.Panel();
         this.commentsTextBox = new System.Windows.Forms.TextBox();
         this.commentsLabel = new System.Windows.Forms.Label();
         this.groupBox1.SuspendLayout();
         this.groupBox2.SuspendLayout();
         this.commentsPanel.SuspendLayout();
         this.SuspendLayout();
         // 
         // llAddToQuotes
         // 
         resources.ApplyResources(this.llAddToQuotes, "llAddToQuotes");
         this.llAddToQuotes.Name = "llAddToQuotes";
         this.llAddToQuotes.TabStop = true;
         this.llAddToQuotes.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llAddToQuotes_LinkClicked);
         // 
         // lbFactor1
         // 
         resources.ApplyResources(this.lbFactor1, "lbFactor1");
         this.lbFactor1.Name = "lbFactor1";
         // 
         // label4
         // 
         resources.ApplyResources(this.label4, "label4");
         this.label4.Name = "label4";
         // 
         // lblParam2
         // 
         resources.ApplyResources(this.lblParam2, "lblParam2");
         this.lblParam2.Name = "lblParam2";
         // 
         // lblParam1
         // 
         resources.ApplyResources(this.lblParam1, "lblParam1");
         this.lblParam1.Name = "lblParam1";
         // 
         // lbPrice1
         // 
         resources.ApplyResources(this.lbPrice1, "lbPrice1");
         this.lbPrice1.Name = "lbPrice1";
         // 
         // label2
         // 
         resources.ApplyResources(this.label2, "label2");
         this.label2.Name = "label2";
         // 
         // lblType
         // 
         resources.ApplyResources(this.lblType, "lblType");
         this.lblType.Name = "lblType";
         // 
         // lblContract
         // 
         resources.ApplyResources(this.lblContract, "lblContract");
         this.lblContract.Name = "lblContract";
         // 
         // lblOCO2
         // 
         resources.ApplyResources(this.lblOCO2, "lblOCO2");
         this.lblOCO2.Name = "lblOCO2";
         // 
         // lblOCO1
         // 
         resources.ApplyResources(this.lblOCO1, "lblOCO1");
         this.lblOCO1.Name = "lblOCO1";
         // 
         // lblQty
         // 
         resources.ApplyResources(this.lblQty, "lblQty");
         this.lblQty.Name = "lblQty";
         // 
         // lbPrice2
         // 
         resources.ApplyResources(this.lbPrice2, "lbPrice2");
         this.lbPrice2.Name = "lbPrice2";
         // 
         // groupBox1
         // 
         this.groupBox1.Controls.Add(this.lblQty);
         this.groupBox1.Controls.Add(this.qtyCombo);
         this.groupBox1.Controls.Add(this.orderFlagsCombo);
         this.groupBox1.Controls.Add(this.label2);
         resources.ApplyResources(this.groupBox1, "groupBox1");
         this.groupBox1.Name = "groupBox1";
         this.groupBox1.TabStop = false;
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
         // 
         // groupBox2
         // 
         this.groupBox2.Controls.Add(this.edSymbolText);
         this.groupBox2.Controls.Add(this.contractCombo1);
         this.groupBox2.Controls.Add(this.lbFactor2);
         this.groupBox2.Controls.Add(this.label4);
         this.groupBox2.Controls.Add(this.pedAux1);
         this.groupBox2.Controls.Add(this.qeDripQty1);
         this.groupBox2.Controls.Add(this.lbPrice2);
         this.groupBox2.Controls.Add(this.pedAux2);
         this.groupBox2.Controls.Add(this.lblOCO1);
         this.groupBox2.Controls.Add(this.lblOCO2);
         this.groupBox2.Controls.Add(this.llAddToQuotes);
         this.groupBox2.Controls.Add(this.lblContract);
         this.groupBox2.Controls.Add(this.orderTypeCombo1);
         this.groupBox2.Controls.Add(this.lbFactor1);
         this.groupBox2.Controls.Add(this.lblType);
         this.groupBox2.Controls.Add(this.factor2);
         this.groupBox2.Controls.Add(this.orderTypeCombo2);
         this.groupBox2.Controls.Add(this.factor1);
         this.groupBox2.Controls.Add(this.pedLimit1);
         this.groupBox2.Controls.Add(this.pedLimit2);
         this.groupBox2.Controls.Add(this.lblParam2);
         this.groupBox2.Controls.Add(this.qeDripQty2);
         this.groupBox2.Controls.Add(this.lblParam1);
         this.groupBox2.Controls.Add(this.cbSellBuy2);
         this.groupBox2.Controls.Add(this.lbPrice1);
         this.groupBox2.Controls.Add(this.cbSellBuy1);
         resources.ApplyResources(this.groupBox2, "groupBox2");
         this.groupBox2.Name = "groupBox2";
         this.groupBox2.TabStop = false;
         // 
         // edSymbolText
         // 
         resources.ApplyResources(this.edSymbolText, "edSymbolText");
         this.edSymbolText.Name = "edSymbolText";
         this.edSymbolText.ReadOnly = true;
         this.edSymbolText.TabStop = false;
         // 
         // contractCombo1
         // 
         this.contractCombo1.BackColor = System.Drawing.Color.Transparent;
         resources.ApplyResources(this.contractCombo1, "contractCombo1");
         this.contractCombo1.Name = "contractCombo1";
         this.contractCombo1.SimpleTabStopOrder = true;
         this.contractCombo1.SelectedValueChanged += new System.EventHandler(this.contractCombo1_SelectedValueChanged);
         // 
         // lbFactor2
         // 
         resources.ApplyResources(this.lbFactor2, "lbFactor2");
         this.lbFactor2.Name = "lbFactor2";
         // 
         // pedAux1
         // 
         this.pedAux1.BackColor = System.Drawing.SystemColors.Window;
         this.pedAux1.ForeColor = System.Drawing.SystemColors.WindowText;
         resources.ApplyResources(this.pedAux1, "pedAux1");
         this.pedAux1.MaxValue = 1000000D;
         this.pedAux1.MinValue = -1000000D;
         this.pedAux1.Name = "pedAux1";
         this.pedAux1.Price = 0D;
         // 
         // qeDripQty1
         // 
         resources.ApplyResources(this.qeDripQty1, "qeDripQty1");
         this.qeDripQty1.FormattingEnabled = true;
         this.qeDripQty1.Items.AddRange(new object[] {
            resources.GetString("qeDripQty1.Items"),
            resources.GetString("qeDripQty1.Items1"),
            resources.GetString("qeDripQty1.Items2"),
            resources.GetString("qeDripQty1.Items3"),
            resources.GetString("qeDripQty1.Items4"),
            resources.GetString("qeDripQty1.Items5"),
            resources.GetString("qeDripQty1.Items6"),
            resources.GetString("qeDripQty1.Items7")});
         this.qeDripQty1.MaxValue = 100;
         this.qeDripQty1.Name = "qeDripQty1";
         this.qeDripQty1.Value = 0;
         // 
         // pedAux2
         // 
         this.pedAux2.BackColor = System.Drawing.SystemColors.Window;
         this.pedAux2.ForeColor = System.Drawing.SystemColors.WindowText;
         resources.ApplyResources(this.pedAux2, "pedAux2");
         this.pedAux2.MaxValue = 1000000D;
         this.pedAux2.MinValue = -1000000D;
         this.pedAux2.Name = "pedAux2";
         this.pedAux2.Price = 0D;
         // 
         // orderTypeCombo1
         // 
         this.orderTypeCombo1.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
         this.orderTypeCombo1.DisabledForeColor = System.Drawing.SystemColors.GrayText;
         this.orderTypeCombo1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
         this.orderTypeCombo1.DropDownHeight = 150;
         this.orderTypeCombo1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         resources.ApplyResources(this.orderTypeCombo1, "orderTypeCombo1");
         this.orderTypeCombo1.FormattingEnabled = true;
         this.orderTypeCombo1.Name = "orderTypeCombo1";
         this.orderTypeCombo1.SelectedValue = BRIRETO.Api.Values.Orders.OrderType.Undefined;
         // 
         // factor2
         // 
         this.factor2.BackColor = System.Drawing.SystemColors.Window;
         this.factor2.ForeColor = System.Drawing.SystemColors.WindowText;
         resources.ApplyResources(this.factor2, "factor2");
         this.factor2.MaxValue = 1000000D;
         this.factor2.MinValue = 0D;
         this.factor2.Name = "factor2";
         this.factor2.Price = 0D;
         // 
         // orderTypeCombo2
         // 
         this.orderTypeCombo2.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
         this.orderTypeCombo2.DisabledForeColor = System.Drawing.SystemColors.GrayText;
         this.orderTypeCombo2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
         this.orderTypeCombo2.DropDownHeight = 150;
         this.orderTypeCombo2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         resources.ApplyResources(this.orderTypeCombo2, "orderTypeCombo2");
         this.orderTypeCombo2.FormattingEnabled = true;
         this.orderTypeCombo2.Name = "orderTypeCombo2";
         this.orderTypeCombo2.SelectedValue = BRIRETO.Api.Values.Orders.OrderType.Undefined;
         // 
         // factor1
         // 
         this.factor1.BackColor = System.Drawing.SystemColors.Window;
         this.factor1.ForeColor = System.Drawing.SystemColors.WindowText;
         resources.ApplyResources(this.factor1, "factor1");
         this.factor1.MaxValue = 1000000D;
         this.factor1.MinValue = 0D;
         this.factor1.Name = "factor1";
         this.factor1.Price = 0D;
         // 
         // pedLimit1
         // 
         this.pedLimit1.BackColor = System.Drawing.SystemColors.Window;
         this.pedLimit1.ForeColor = System.Drawing.SystemColors.WindowText;
         resources.ApplyResources(this.pedLimit1, "pedLimit1");
         this.pedLimit1.MaxValue = 1000000D;
         this.pedLimit1.MinValue = -1000000D;
         this.pedLimit1.Name = "pedLimit1";
         this.pedLimit1.Price = 0D;
         // 
         // pedLimit2
         // 
         this.pedLimit2.BackColor = System.Drawing.SystemColors.Window;
         this.pedLimit2.ForeColor = System.Drawing.SystemColors.WindowText;
         resources.ApplyResources(this.pedLimit2, "pedLimit2");
         this.pedLimit2.MaxValue = 1000000D;
         this.pedLimit2.MinValue = -1000000D;
         this.pedLimit2.Name = "pedLimit2";
         this.pedLimit2.Price = 0D;
         // 
         // qeDripQty2
         // 
         resources.ApplyResources(this.qeDripQty2, "qeDripQty2");
         this.qeDripQty2.FormattingEnabled = true;
         this.qeDripQty2.Items.AddRange(new object[] {
            resources.GetString("qeDripQty2.Items"),
            resources.GetString("qeDripQty2.Items1"),
            resources.GetString("qeDripQty2.Items2"),
            resources.GetString("qeDripQty2.Items3"),
            resources.GetString("qeDripQty2.Items4"),
            resources.GetString("qeDripQty2.Items5"),
            resources.GetString("qeDripQty2.Items6"),
            resources.GetString("qeDripQty2.Items7")});
         this.qeDripQty2.MaxValue = 100;
         this.qeDripQty2.Name = "qeDripQty2";
         this.qeDripQty2.Value = 0;
         // 
         // cbSellBuy2
         // 
         this.cbSellBuy2.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
         this.cbSellBuy2.DisabledForeColor = System.Drawing.SystemColors.GrayText;
         this.cbSellBuy2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
         this.cbSellBuy2.DropDownHeight = 150;
         this.cbSellBuy2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbSellBuy2.FormattingEnabled = true;
         resources.ApplyResources(this.cbSellBuy2, "cbSellBuy2");
         this.cbSellBuy2.Name = "cbSellBuy2";
         this.cbSellBuy2.SelectedValue = BRIRETO.Api.Values.Orders.OrderSide.None;
         // 
         // cbSellBuy1
         // 
         this.cbSellBuy1.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
         this.cbSellBuy1.DisabledForeColor = System.Drawing.SystemColors.GrayText;
         this.cbSellBuy1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
         this.cbSellBuy1.DropDownHeight = 150;
         this.cbSellBuy1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbSellBuy1.FormattingEnabled = true;
         resources.ApplyResources(this.cbSellBuy1, "cbSellBuy1");
         this.cbSellBuy1.Name = "cbSellBuy1";
         this.cbSellBuy1.SelectedValue = BRIRETO.Api.Values.Orders.OrderSide.None;
         // 
         // orderTimeEditor
         // 
         resources.ApplyResources(this.orderTimeEditor, "orderTimeEditor");
         this.orderTimeEditor.Name = "orderTimeEditor";
         this.orderTimeEditor.ShowEndDate = false;
         this.orderTimeEditor.ShowStartDate = true;
         this.orderTimeEditor.ShowTitlesInLine = true;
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
         // OCOTicket
         // 
         this.Controls.Add(this.commentsPanel);
         this.Controls.Add(this.orderTimeEditor);
         this.Controls.Add(this.groupBox1);
         this.Controls.Add(this.groupBox2);
         resources.ApplyResources(this, "$this");
         this.Name = "OCOTicket";
         this.groupBox1.ResumeLayout(false);
         this.groupBox1.PerformLayout();
         this.groupBox2.ResumeLayout(false);
         this.groupBox2.PerformLayout();
         this.commentsPanel.ResumeLayout(false);
         this.commentsPanel.PerformLayout();
         this.ResumeLayout(false);

      }
   }
#pragma warning restore 1591
}
