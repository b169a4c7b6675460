namespace BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit 
{
    partial class AlertDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dialogs.DailyLossLimit.AlertDialog));
            this.cbSound = new System.Windows.Forms.ComboBox();
            this.btnEmailEdit = new System.Windows.Forms.Button();
            this.btnPlay = new System.Windows.Forms.Button();
            this.cbEmail = new BRIRETO.WinForms.Controls.EmailSelector();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.chbAlert = new System.Windows.Forms.CheckBox();
            this.chbEmail = new System.Windows.Forms.CheckBox();
            this.chbSound = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.edAlertOccurrences = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btOk = new System.Windows.Forms.Button();
            this.openFile = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.edAlertOccurrences)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbSound
            // 
            this.cbSound.Items.AddRange(new object[] {
            resources.GetString("cbSound.Items"),
            resources.GetString("cbSound.Items1")});
            resources.ApplyResources(this.cbSound, "cbSound");
            this.cbSound.Name = "cbSound";
            // 
            // btnEmailEdit
            // 
            resources.ApplyResources(this.btnEmailEdit, "btnEmailEdit");
            this.btnEmailEdit.Name = "btnEmailEdit";
            this.btnEmailEdit.Click += new System.EventHandler(this.btnEmailEdit_Click);
            // 
            // btnPlay
            // 
            resources.ApplyResources(this.btnPlay, "btnPlay");
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // cbEmail
            // 
            this.cbEmail.FormattingEnabled = true;
            resources.ApplyResources(this.cbEmail, "cbEmail");
            this.cbEmail.MailSettings = null;
            this.cbEmail.Name = "cbEmail";
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // chbAlert
            // 
            resources.ApplyResources(this.chbAlert, "chbAlert");
            this.chbAlert.Name = "chbAlert";
            this.chbAlert.UseVisualStyleBackColor = true;
            // 
            // chbEmail
            // 
            resources.ApplyResources(this.chbEmail, "chbEmail");
            this.chbEmail.Name = "chbEmail";
            this.chbEmail.UseVisualStyleBackColor = true;
            // 
            // chbSound
            // 
            resources.ApplyResources(this.chbSound, "chbSound");
            this.chbSound.Name = "chbSound";
            this.chbSound.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // edAlertOccurrences
            // 
            resources.ApplyResources(this.edAlertOccurrences, "edAlertOccurrences");
            this.edAlertOccurrences.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.edAlertOccurrences.Name = "edAlertOccurrences";
            this.edAlertOccurrences.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.edAlertOccurrences);
            this.groupBox1.Controls.Add(this.chbSound);
            this.groupBox1.Controls.Add(this.btnBrowse);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cbEmail);
            this.groupBox1.Controls.Add(this.btnPlay);
            this.groupBox1.Controls.Add(this.chbEmail);
            this.groupBox1.Controls.Add(this.btnEmailEdit);
            this.groupBox1.Controls.Add(this.chbAlert);
            this.groupBox1.Controls.Add(this.cbSound);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // btOk
            // 
            this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            // 
            // openFile
            // 
            resources.ApplyResources(this.openFile, "openFile");
            // 
            // Dialogs.DailyLossLimit.AlertDialog
            // 
            this.AcceptButton = this.btOk;
            this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultLocation;
            this.CancelButton = this.btOk;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.groupBox1);
            this.Name = "AlertDialog";
            this.StoreParameters = false;
            ((System.ComponentModel.ISupportInitialize)(this.edAlertOccurrences)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox cbSound;
        private System.Windows.Forms.Button btnEmailEdit;
        private System.Windows.Forms.Button btnPlay;
        private BRIRETO.WinForms.Controls.EmailSelector cbEmail;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.CheckBox chbAlert;
        private System.Windows.Forms.CheckBox chbEmail;
        private System.Windows.Forms.CheckBox chbSound;
        private System.Windows.Forms.Label label1; 
        private System.Windows.Forms.NumericUpDown edAlertOccurrences;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btOk;
        private System.Windows.Forms.OpenFileDialog openFile;
    }
}
