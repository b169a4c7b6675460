namespace BRIRETO.Clients.WinForms.Dialogs
{
    partial class PriceEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.ListBox lbItems;
        private System.Windows.Forms.Timer ScrollTimer;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label labelPrice2;
        private System.Windows.Forms.ListBox lbItems2;
        private System.Windows.Forms.Button btnDown2;
        private System.Windows.Forms.Button btnUp2;
        private System.Windows.Forms.Panel panel;
        private System.Windows.Forms.Label labelPrice;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PriceEditor));
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.lbItems = new System.Windows.Forms.ListBox();
            this.ScrollTimer = new System.Windows.Forms.Timer(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.lbItems2 = new System.Windows.Forms.ListBox();
            this.btnDown2 = new System.Windows.Forms.Button();
            this.btnUp2 = new System.Windows.Forms.Button();
            this.labelPrice2 = new System.Windows.Forms.Label();
            this.panel = new System.Windows.Forms.Panel();
            this.labelPrice = new System.Windows.Forms.Label();
            this.panel2.SuspendLayout();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnUp
            // 
            resources.ApplyResources(this.btnUp, "btnUp");
            this.btnUp.Name = "btnUp";
            this.btnUp.TabStop = false;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            this.btnUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnUp_MouseDown);
            this.btnUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnUp_MouseUp);
            // 
            // btnDown
            // 
            resources.ApplyResources(this.btnDown, "btnDown");
            this.btnDown.Name = "btnDown";
            this.btnDown.TabStop = false;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            this.btnDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnDown_MouseDown);
            this.btnDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnDown_MouseUp);
            // 
            // lbItems
            // 
            resources.ApplyResources(this.lbItems, "lbItems");
            this.lbItems.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbItems.Name = "lbItems";
            this.lbItems.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbItems_DrawItem);
            this.lbItems.SelectedIndexChanged += new System.EventHandler(this.lbItems_SelectedIndexChanged);
            this.lbItems.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbItems_MouseUp);
            // 
            // ScrollTimer
            // 
            this.ScrollTimer.Enabled = true;
            this.ScrollTimer.Interval = 33;
            this.ScrollTimer.Tick += new System.EventHandler(this.ScrollTimer_Tick);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lbItems2);
            this.panel2.Controls.Add(this.btnDown2);
            this.panel2.Controls.Add(this.btnUp2);
            this.panel2.Controls.Add(this.labelPrice2);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // lbItems2
            // 
            resources.ApplyResources(this.lbItems2, "lbItems2");
            this.lbItems2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbItems2.Name = "lbItems2";
            this.lbItems2.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbItems_DrawItem);
            this.lbItems2.SelectedIndexChanged += new System.EventHandler(this.lbItems_SelectedIndexChanged);
            this.lbItems2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbItems_MouseUp);
            // 
            // btnDown2
            // 
            resources.ApplyResources(this.btnDown2, "btnDown2");
            this.btnDown2.Name = "btnDown2";
            this.btnDown2.TabStop = false;
            this.btnDown2.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // btnUp2
            // 
            resources.ApplyResources(this.btnUp2, "btnUp2");
            this.btnUp2.Name = "btnUp2";
            this.btnUp2.TabStop = false;
            this.btnUp2.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // labelPrice2
            // 
            resources.ApplyResources(this.labelPrice2, "labelPrice2");
            this.labelPrice2.Name = "labelPrice2";
            // 
            // panel
            // 
            this.panel.Controls.Add(this.lbItems);
            this.panel.Controls.Add(this.btnUp);
            this.panel.Controls.Add(this.labelPrice);
            this.panel.Controls.Add(this.btnDown);
            resources.ApplyResources(this.panel, "panel");
            this.panel.Name = "panel";
            // 
            // labelPrice
            // 
            resources.ApplyResources(this.labelPrice, "labelPrice");
            this.labelPrice.Name = "labelPrice";
            // 
            // PriceEditor
            // 
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.panel);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PriceEditor";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Activated += new System.EventHandler(this.PriceEditor_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.PriceEditor_Closing);
            this.Deactivate += new System.EventHandler(this.PriceEditor_Deactivate);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DOMQty_KeyPress);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
