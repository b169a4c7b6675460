namespace BRIRETO.Clients.WinForms.Controls
{
    partial class OrderInfo
    {
        private System.ComponentModel.IContainer components;

        protected System.Windows.Forms.Label lModify;
        protected System.Windows.Forms.Label lSend;
        protected System.Windows.Forms.Label lSide;
        protected System.Windows.Forms.Label lOrder;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lModify = new System.Windows.Forms.Label();
            this.lSend = new System.Windows.Forms.Label();
            this.lSide = new System.Windows.Forms.Label();
            this.lOrder = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lModify
            // 
            this.lModify.AutoSize = true;
            this.lModify.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lModify.Location = new System.Drawing.Point(0, 0);
            this.lModify.Margin = new System.Windows.Forms.Padding(0);
            this.lModify.Name = "lModify";
            this.lModify.Size = new System.Drawing.Size(38, 13);
            this.lModify.TabIndex = 9;
            this.lModify.Text = "Modify";
            // 
            // lSend
            // 
            this.lSend.AutoSize = true;
            this.lSend.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lSend.Location = new System.Drawing.Point(0, 0);
            this.lSend.Margin = new System.Windows.Forms.Padding(0);
            this.lSend.Name = "lSend";
            this.lSend.Size = new System.Drawing.Size(32, 13);
            this.lSend.TabIndex = 10;
            this.lSend.Text = "Send";
            // 
            // lSide
            // 
            this.lSide.AutoSize = true;
            this.lSide.BackColor = System.Drawing.SystemColors.Control;
            this.lSide.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lSide.ForeColor = System.Drawing.Color.Red;
            this.lSide.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lSide.Location = new System.Drawing.Point(40, 0);
            this.lSide.Margin = new System.Windows.Forms.Padding(0);
            this.lSide.Name = "lSide";
            this.lSide.Size = new System.Drawing.Size(32, 13);
            this.lSide.TabIndex = 11;
            this.lSide.Text = "Side";
            this.lSide.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lOrder
            // 
            this.lOrder.AutoSize = true;
            this.lOrder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lOrder.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lOrder.Location = new System.Drawing.Point(72, 0);
            this.lOrder.Margin = new System.Windows.Forms.Padding(0);
            this.lOrder.Name = "lOrder";
            this.lOrder.Size = new System.Drawing.Size(107, 13);
            this.lOrder.TabIndex = 12;
            this.lOrder.Text = "10  ESZ5  Market";
            // 
            // OrderInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.lSend);
            this.Controls.Add(this.lModify);
            this.Controls.Add(this.lSide);
            this.Controls.Add(this.lOrder);
            this.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.Name = "OrderInfo";
            this.Size = new System.Drawing.Size(179, 13);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
