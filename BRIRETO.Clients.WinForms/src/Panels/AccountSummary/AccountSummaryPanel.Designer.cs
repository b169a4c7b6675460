namespace BRIRETO.Clients.WinForms.Panels.AccountSummary
{
    partial class AccountSummaryPanel
    {
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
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
        /// Обязательный метод для поддержки конструктора - не изменяйте 
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountSummaryPanel));
            this.flowPanel = new BRIRETO.WinForms.Controls.BufferedFlowPanel();
            this.groupGeneral = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actAllCurrencies = new BRIRETO.WinForms.ActionList.Action();
            this.actRowSetup = new BRIRETO.WinForms.ActionList.Action();
            this.actFont = new BRIRETO.WinForms.ActionList.Action();
            this.actExport = new BRIRETO.WinForms.ActionList.Action();
            this.actExportToCSV = new BRIRETO.WinForms.ActionList.Action();
            this.actExportToClipboard = new BRIRETO.WinForms.ActionList.Action();
            this.actColumnSetup = new BRIRETO.WinForms.ActionList.Action();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.fontDialog = new BRIRETO.WinForms.Dialogs.FontDialogEx();
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupGeneral);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // flowPanel
            // 
            resources.ApplyResources(this.flowPanel, "flowPanel");
            this.flowPanel.Name = "flowPanel";
            this.flowPanel.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.flowPanel_ControlAdded);
            // 
            // groupGeneral
            // 
            this.groupGeneral.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actAllCurrencies,
            this.actRowSetup,
            this.actFont,
            this.actExport,
            this.actExportToCSV,
            this.actExportToClipboard,
            this.actColumnSetup});
            this.groupGeneral.Name = "groupGeneral";
            resources.ApplyResources(this.groupGeneral, "groupGeneral");
            // 
            // actAllCurrencies
            // 
            this.actAllCurrencies.IntroductionDate = new System.DateTime(2009, 6, 16, 12, 22, 30, 312);
            this.actAllCurrencies.Name = "actAllCurrencies";
            resources.ApplyResources(this.actAllCurrencies, "actAllCurrencies");
            this.actAllCurrencies.Click += new System.EventHandler(this.actAllCurrencies_Click);
            // 
            // actRowSetup
            // 
            this.actRowSetup.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Configuration_Tools;
            this.actRowSetup.IntroductionDate = new System.DateTime(2009, 6, 16, 12, 22, 31, 171);
            this.actRowSetup.Name = "actRowSetup";
            resources.ApplyResources(this.actRowSetup, "actRowSetup");
            this.actRowSetup.Click += new System.EventHandler(this.actRowSetup_Click);
            // 
            // actFont
            // 
            this.actFont.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.FontDialogHS;
            this.actFont.IntroductionDate = new System.DateTime(2009, 6, 16, 12, 25, 2, 500);
            this.actFont.Name = "actFont";
            resources.ApplyResources(this.actFont, "actFont");
            this.actFont.Click += new System.EventHandler(this.actFont_Click);
            // 
            // actExport
            // 
            this.actExport.HasCases = true;
            this.actExport.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.SaveAs;
            this.actExport.IntroductionDate = new System.DateTime(2009, 6, 16, 12, 53, 6, 343);
            this.actExport.Name = "actExport";
            resources.ApplyResources(this.actExport, "actExport");
            // 
            // actExportToCSV
            // 
            this.actExportToCSV.AutoUsing = false;
            this.actExportToCSV.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.CSV;
            this.actExportToCSV.IntroductionDate = new System.DateTime(2009, 6, 16, 12, 53, 6, 984);
            this.actExportToCSV.Name = "actExportToCSV";
            resources.ApplyResources(this.actExportToCSV, "actExportToCSV");
            this.actExportToCSV.Click += new System.EventHandler(this.actExportToCSV_Click);
            // 
            // actExportToClipboard
            // 
            this.actExportToClipboard.AutoUsing = false;
            this.actExportToClipboard.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Copy;
            this.actExportToClipboard.IntroductionDate = new System.DateTime(2009, 6, 16, 12, 53, 7, 656);
            this.actExportToClipboard.Name = "actExportToClipboard";
            resources.ApplyResources(this.actExportToClipboard, "actExportToClipboard");
            this.actExportToClipboard.Click += new System.EventHandler(this.actExportToClipboard_Click);
            // 
            // actColumnSetup
            // 
            this.actColumnSetup.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Configuration_Tools;
            this.actColumnSetup.IntroductionDate = new System.DateTime(2014, 8, 22, 9, 29, 0, 0);
            this.actColumnSetup.Name = "actColumnSetup";
            resources.ApplyResources(this.actColumnSetup, "actColumnSetup");
            this.actColumnSetup.Click += new System.EventHandler(this.actRowSetup_Click);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // updateTimer
            // 
            this.updateTimer.Interval = 500;
            this.updateTimer.Tick += new System.EventHandler(this.updateTimer_Tick);
            // 
            // AccountSummaryPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.flowPanel);
            this.MinimumSize = new System.Drawing.Size(50, 30);
            this.Name = "AccountSummaryPanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);

        }
        private BRIRETO.WinForms.Controls.BufferedFlowPanel flowPanel;
        private BRIRETO.WinForms.ActionList.ActionGroup groupGeneral;
        private BRIRETO.WinForms.ActionList.Action actAllCurrencies;
        private BRIRETO.WinForms.ActionList.Action actRowSetup;
        private BRIRETO.WinForms.ActionList.Action actFont;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private BRIRETO.WinForms.ActionList.Action actExport;
        private BRIRETO.WinForms.ActionList.Action actExportToCSV;
        private BRIRETO.WinForms.ActionList.Action actExportToClipboard;
        private BRIRETO.WinForms.Dialogs.FontDialogEx fontDialog;
        private System.Windows.Forms.Timer updateTimer;

        #endregion

        private BRIRETO.WinForms.ActionList.Action actColumnSetup;

    }
}
