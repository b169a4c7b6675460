using System.Drawing;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    partial class ReleaseNotesDialog
    {
        private System.ComponentModel.IContainer components;
        private WebBrowser wb;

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
            wb = new WebBrowser();
            SuspendLayout();
            // 
            // wb
            // 
            wb.Dock = DockStyle.Fill;
            wb.Location = new Point(0, 0);
            wb.MinimumSize = new Size(20, 20);
            wb.Name = "wb";
            wb.Size = new Size(890, 399);
            wb.TabIndex = 0;
            // 
            // ReleaseNotesDialog
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(890, 399);
            Controls.Add(wb);
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = true;
            Name = "ReleaseNotesDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Release Notes";
            ResumeLayout(false);
        }
    }
}
