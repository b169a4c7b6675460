namespace BRIRETO.Clients.WinForms.Dialogs
{
    partial class ChatScheduleDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private BRIRETO.Clients.WinForms.Panels.Chat.Schedule.ChatSchedulePanel pnlSchedule;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChatScheduleDialog));
            this.pnlSchedule = new BRIRETO.Clients.WinForms.Panels.Chat.Schedule.ChatSchedulePanel();
            this.SuspendLayout();
            // 
            // pnlSchedule
            // 
            this.pnlSchedule.AllowTabHeaderRename = false;
            resources.ApplyResources(this.pnlSchedule, "pnlSchedule");
            this.pnlSchedule.HeaderText = "Schedule";
            this.pnlSchedule.MinimumSize = new System.Drawing.Size(150, 100);
            this.pnlSchedule.Name = "pnlSchedule";
            this.pnlSchedule.TabHeader = "Schedule";
            // 
            // ChatScheduleDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlSchedule);
            this.Name = "ChatScheduleDialog";
            this.ResumeLayout(false);

        }

        #endregion

    }
}
