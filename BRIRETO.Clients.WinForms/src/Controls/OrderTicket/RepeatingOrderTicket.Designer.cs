using BRIRETO.Clients.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Controls.OrderTicket
{
    partial class RepeatingOrderTicket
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
            this.pedTarget = new BRIRETO.Clients.WinForms.Controls.PriceEditBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pedTarget
            // 
            this.pedTarget.ForeColor = System.Drawing.SystemColors.WindowText;
            this.pedTarget.Location = new System.Drawing.Point(206, 119);
            this.pedTarget.MaxValue = 1000000000D;
            this.pedTarget.MinValue = 0D;
            this.pedTarget.Name = "pedTarget";
            this.pedTarget.Price = 0D;
            this.pedTarget.Size = new System.Drawing.Size(93, 20);
            this.pedTarget.TabIndex = 7;
            this.pedTarget.Text = "0.0000";
            this.pedTarget.TextChanged += new System.EventHandler(this.pedTarget_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(157, 122);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(38, 13);
            this.label3.TabIndex = 28;
            this.label3.Text = "Target";
            // 
            // RepeatingOrderTicket
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pedTarget);
            this.Name = "RepeatingOrderTicket";
            this.Controls.SetChildIndex(this.pedTarget, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private PriceEditBox pedTarget;
        private System.Windows.Forms.Label label3;
    }
}
