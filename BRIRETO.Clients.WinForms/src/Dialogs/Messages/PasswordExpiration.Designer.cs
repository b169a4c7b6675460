using System.Drawing;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Dialogs.Messages
{
    partial class PasswordExpiration
    {
        private System.ComponentModel.IContainer components;
        private Label lbTitle;
        private LinkLabel linkLabel1;
        private Button btChange;
        private Button btCancel;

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
            lbTitle = new Label();
            linkLabel1 = new LinkLabel();
            btChange = new Button();
            btCancel = new Button();
            SuspendLayout();
            // 
            // lbTitle
            // 
            lbTitle.Location = new Point(8, 6);
            lbTitle.Name = "lbTitle";
            lbTitle.Size = new Size(261, 28);
            lbTitle.TabIndex = 0;
            lbTitle.Text = "Your password will expire in 7 days.";
            lbTitle.TextAlign = ContentAlignment.TopCenter;
            // 
            // linkLabel1
            // 
            linkLabel1.LinkArea = new LinkArea(44, 10);
            linkLabel1.Location = new Point(12, 42);
            linkLabel1.Name = "linkLabel1";
            linkLabel1.Size = new Size(252, 31);
            linkLabel1.TabIndex = 1;
            linkLabel1.TabStop = true;
            linkLabel1.Text = "Press 'Change now' button to open web page (copy link) for changing password";
            linkLabel1.TextAlign = ContentAlignment.TopCenter;
            linkLabel1.UseCompatibleTextRendering = true;
            linkLabel1.LinkClicked += linkLabel1_LinkClicked;
            // 
            // btChange
            // 
            btChange.DialogResult = DialogResult.OK;
            btChange.Location = new Point(51, 88);
            btChange.Name = "btChange";
            btChange.Size = new Size(94, 23);
            btChange.TabIndex = 2;
            btChange.Text = "Change Now";
            btChange.UseVisualStyleBackColor = true;
            // 
            // btCancel
            // 
            btCancel.DialogResult = DialogResult.Cancel;
            btCancel.Location = new Point(151, 88);
            btCancel.Name = "btCancel";
            btCancel.Size = new Size(75, 23);
            btCancel.TabIndex = 3;
            btCancel.Text = "Cancel";
            btCancel.UseVisualStyleBackColor = true;
            // 
            // PasswordExpiration
            // 
            AcceptButton = btChange;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btCancel;
            ClientSize = new Size(276, 126);
            Controls.Add(btCancel);
            Controls.Add(btChange);
            Controls.Add(linkLabel1);
            Controls.Add(lbTitle);
            Name = "PasswordExpiration";
            Text = "Password Expiration";
            ResumeLayout(false);
        }
    }
}
