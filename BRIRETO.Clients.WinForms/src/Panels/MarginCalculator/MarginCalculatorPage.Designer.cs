using BRIRETO.WinForms.ExtListView;
namespace BRIRETO.Clients.WinForms.Panels.MarginCalculator
{
    partial class MarginCalculatorPage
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarginCalculatorPage));
            BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoPositionsExtView hypoPositionsExtView1 = new BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoPositionsExtView();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.gbCalculatorPage = new System.Windows.Forms.GroupBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.cbCompare = new System.Windows.Forms.CheckBox();
            this.lvPositions = new BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoPositionsExtListView();
            this.label1 = new System.Windows.Forms.Label();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnClearAll = new System.Windows.Forms.Button();
            this.btnCalculate = new System.Windows.Forms.Button();
            this.sbtnPortfolio = new BRIRETO.WinForms.Controls.SplitButton();
            this.ddmPortfolio = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.tssPortfolioListSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbTotalInit = new System.Windows.Forms.TextBox();
            this.tbTotalMaint = new System.Windows.Forms.TextBox();
            this.actionList = new BRIRETO.WinForms.ActionList.ActionList(this.components);
            this.groupCalculations = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actRequestCalculations = new BRIRETO.WinForms.ActionList.Action();
            this.groupListActions = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actAddPos = new BRIRETO.WinForms.ActionList.Action();
            this.actRemovePos = new BRIRETO.WinForms.ActionList.Action();
            this.actImport = new BRIRETO.WinForms.ActionList.Action();
            this.actWhatIfExecuted = new BRIRETO.WinForms.ActionList.Action();
            this.actRemoveAll = new BRIRETO.WinForms.ActionList.Action();
            this.groupPortfolios = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actNewPortfolio = new BRIRETO.WinForms.ActionList.Action();
            this.actSavePortfolio = new BRIRETO.WinForms.ActionList.Action();
            this.actSavePortfolioAs = new BRIRETO.WinForms.ActionList.Action();
            this.actDeletePortfolio = new BRIRETO.WinForms.ActionList.Action();
            this.actPortfolioList = new BRIRETO.WinForms.ActionList.Action();
            this.actComparePortfolio = new BRIRETO.WinForms.ActionList.Action();
            this.controlsToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.gbCalculatorPage.SuspendLayout();
            this.ddmPortfolio.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // gbCalculatorPage
            // 
            this.gbCalculatorPage.Controls.Add(this.btnAdd);
            this.gbCalculatorPage.Controls.Add(this.cbCompare);
            this.gbCalculatorPage.Controls.Add(this.lvPositions);
            this.gbCalculatorPage.Controls.Add(this.label1);
            this.gbCalculatorPage.Controls.Add(this.btnRefresh);
            this.gbCalculatorPage.Controls.Add(this.btnClearAll);
            this.gbCalculatorPage.Controls.Add(this.btnCalculate);
            this.gbCalculatorPage.Controls.Add(this.sbtnPortfolio);
            this.gbCalculatorPage.Controls.Add(this.label3);
            this.gbCalculatorPage.Controls.Add(this.label2);
            this.gbCalculatorPage.Controls.Add(this.tbTotalInit);
            this.gbCalculatorPage.Controls.Add(this.tbTotalMaint);
            resources.ApplyResources(this.gbCalculatorPage, "gbCalculatorPage");
            this.gbCalculatorPage.Name = "gbCalculatorPage";
            this.gbCalculatorPage.TabStop = false;
            // 
            // btnAdd
            // 
            this.actionList.SetAction(this.btnAdd, "actAddPos");
            this.actionList.SetApplyActionText(this.btnAdd, false);
            this.btnAdd.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Add;
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            // 
            // cbCompare
            // 
            this.actionList.SetAction(this.cbCompare, "actComparePortfolio");
            resources.ApplyResources(this.cbCompare, "cbCompare");
            this.actionList.SetApplyActionText(this.cbCompare, false);
            this.cbCompare.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Eye;
            this.cbCompare.Name = "cbCompare";
            this.cbCompare.UseVisualStyleBackColor = true;
            // 
            // lvPositions
            // 
            this.lvPositions.AllowColumnReorder = true;
            resources.ApplyResources(this.lvPositions, "lvPositions");
            this.lvPositions.ColumnView = hypoPositionsExtView1;
            this.lvPositions.ContextMenuStrip = this.contextMenuStrip;
            this.lvPositions.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Back;
            this.lvPositions.FullRowSelect = true;
            this.lvPositions.Name = "lvPositions";
            this.lvPositions.OwnerDraw = true;
            this.lvPositions.SelectedObject = null;
            this.lvPositions.SortColumn = "HypoBase";
            this.lvPositions.SortReverse = false;
            this.lvPositions.UseCompatibleStateImageBehavior = false;
            this.lvPositions.View = System.Windows.Forms.View.Details;
            this.lvPositions.VirtualListSize = 1;
            this.lvPositions.VirtualMode = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnRefresh
            // 
            this.actionList.SetAction(this.btnRefresh, "actImport");
            this.actionList.SetApplyActionText(this.btnRefresh, false);
            this.btnRefresh.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Paste;
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            // 
            // btnClearAll
            // 
            this.actionList.SetAction(this.btnClearAll, "actRemoveAll");
            this.actionList.SetApplyActionText(this.btnClearAll, false);
            this.btnClearAll.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.remove_all;
            resources.ApplyResources(this.btnClearAll, "btnClearAll");
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.UseVisualStyleBackColor = true;
            // 
            // btnCalculate
            // 
            this.actionList.SetAction(this.btnCalculate, "actRequestCalculations");
            this.actionList.SetApplyActionText(this.btnCalculate, false);
            this.btnCalculate.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.CalculatorHS;
            resources.ApplyResources(this.btnCalculate, "btnCalculate");
            this.btnCalculate.Name = "btnCalculate";
            this.btnCalculate.UseVisualStyleBackColor = true;
            // 
            // sbtnPortfolio
            // 
            this.actionList.SetAction(this.sbtnPortfolio, "actNewPortfolio");
            resources.ApplyResources(this.sbtnPortfolio, "sbtnPortfolio");
            this.actionList.SetApplyActionText(this.sbtnPortfolio, false);
            this.sbtnPortfolio.DropDownMenu = this.ddmPortfolio;
            this.sbtnPortfolio.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Portfolio;
            this.sbtnPortfolio.Name = "sbtnPortfolio";
            this.controlsToolTip.SetToolTip(this.sbtnPortfolio, resources.GetString("sbtnPortfolio.ToolTip"));
            this.sbtnPortfolio.UseVisualStyleBackColor = true;
            this.sbtnPortfolio.DropDownOpening += new System.EventHandler(this.sbtnPortfolio_DropDownOpening);
            // 
            // ddmPortfolio
            // 
            this.ddmPortfolio.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem4,
            this.toolStripMenuItem1,
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.tssPortfolioListSeparator});
            this.ddmPortfolio.Name = "ddmPortfolio";
            resources.ApplyResources(this.ddmPortfolio, "ddmPortfolio");
            // 
            // toolStripMenuItem4
            // 
            this.actionList.SetAction(this.toolStripMenuItem4, "actNewPortfolio");
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            // 
            // toolStripMenuItem1
            // 
            this.actionList.SetAction(this.toolStripMenuItem1, "actSavePortfolio");
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // toolStripMenuItem2
            // 
            this.actionList.SetAction(this.toolStripMenuItem2, "actSavePortfolioAs");
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            // 
            // toolStripMenuItem3
            // 
            this.actionList.SetAction(this.toolStripMenuItem3, "actDeletePortfolio");
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            // 
            // tssPortfolioListSeparator
            // 
            this.tssPortfolioListSeparator.Name = "tssPortfolioListSeparator";
            resources.ApplyResources(this.tssPortfolioListSeparator, "tssPortfolioListSeparator");
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbTotalInit
            // 
            resources.ApplyResources(this.tbTotalInit, "tbTotalInit");
            this.tbTotalInit.Name = "tbTotalInit";
            this.tbTotalInit.ReadOnly = true;
            this.tbTotalInit.TabStop = false;
            // 
            // tbTotalMaint
            // 
            resources.ApplyResources(this.tbTotalMaint, "tbTotalMaint");
            this.tbTotalMaint.Name = "tbTotalMaint";
            this.tbTotalMaint.ReadOnly = true;
            this.tbTotalMaint.TabStop = false;
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupCalculations);
            this.actionList.ActionGroups.Add(this.groupListActions);
            this.actionList.ActionGroups.Add(this.groupPortfolios);
            this.actionList.DesignAtRuntime = false;
            this.actionList.Images = null;
            this.actionList.UpdateEnabled = true;
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // groupCalculations
            // 
            this.groupCalculations.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actRequestCalculations});
            this.groupCalculations.Name = "groupCalculations";
            resources.ApplyResources(this.groupCalculations, "groupCalculations");
            // 
            // actRequestCalculations
            // 
            this.actRequestCalculations.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.CalculatorHS;
            this.actRequestCalculations.IntroductionDate = new System.DateTime(2011, 11, 1, 20, 12, 1, 85);
            this.actRequestCalculations.Name = "actRequestCalculations";
            resources.ApplyResources(this.actRequestCalculations, "actRequestCalculations");
            this.actRequestCalculations.Click += new System.EventHandler(this.actCalculate_Click);
            // 
            // groupListActions
            // 
            this.groupListActions.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actAddPos,
            this.actRemovePos,
            this.actImport,
            this.actWhatIfExecuted,
            this.actRemoveAll});
            this.groupListActions.Name = "groupListActions";
            resources.ApplyResources(this.groupListActions, "groupListActions");
            // 
            // actAddPos
            // 
            this.actAddPos.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Add;
            this.actAddPos.IsLocal = true;
            this.actAddPos.Name = "actAddPos";
            resources.ApplyResources(this.actAddPos, "actAddPos");
            this.actAddPos.Click += new System.EventHandler(this.actAddPos_Click);
            // 
            // actRemovePos
            // 
            this.actRemovePos.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Remove;
            this.actRemovePos.IntroductionDate = new System.DateTime(2011, 10, 11, 22, 32, 21, 846);
            this.actRemovePos.IsLocal = true;
            this.actRemovePos.Name = "actRemovePos";
            resources.ApplyResources(this.actRemovePos, "actRemovePos");
            this.actRemovePos.Click += new System.EventHandler(this.actRemovePos_Click);
            // 
            // actImport
            // 
            this.actImport.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Paste;
            this.actImport.IntroductionDate = new System.DateTime(2011, 11, 1, 15, 53, 2, 193);
            this.actImport.IsLocal = true;
            this.actImport.Name = "actImport";
            resources.ApplyResources(this.actImport, "actImport");
            this.actImport.Click += new System.EventHandler(this.actImport_Click);
            // 
            // actWhatIfExecuted
            // 
            this.actWhatIfExecuted.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Breakout;
            this.actWhatIfExecuted.IntroductionDate = new System.DateTime(2011, 11, 1, 15, 59, 58, 793);
            this.actWhatIfExecuted.IsLocal = true;
            this.actWhatIfExecuted.Name = "actWhatIfExecuted";
            resources.ApplyResources(this.actWhatIfExecuted, "actWhatIfExecuted");
            this.actWhatIfExecuted.Click += new System.EventHandler(this.actWhatIfExecuted_Click);
            // 
            // actRemoveAll
            // 
            this.actRemoveAll.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.remove_all;
            this.actRemoveAll.IntroductionDate = new System.DateTime(2014, 2, 27, 11, 54, 22, 310);
            this.actRemoveAll.Name = "actRemoveAll";
            resources.ApplyResources(this.actRemoveAll, "actRemoveAll");
            this.actRemoveAll.Click += new System.EventHandler(this.actRemoveAll_Click);
            // 
            // groupPortfolios
            // 
            this.groupPortfolios.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actNewPortfolio,
            this.actSavePortfolio,
            this.actSavePortfolioAs,
            this.actDeletePortfolio,
            this.actPortfolioList,
            this.actComparePortfolio});
            this.groupPortfolios.Name = "groupPortfolios";
            resources.ApplyResources(this.groupPortfolios, "groupPortfolios");
            // 
            // actNewPortfolio
            // 
            this.actNewPortfolio.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Portfolio;
            this.actNewPortfolio.IntroductionDate = new System.DateTime(2011, 11, 1, 20, 33, 54, 145);
            this.actNewPortfolio.IsLocal = true;
            this.actNewPortfolio.Name = "actNewPortfolio";
            resources.ApplyResources(this.actNewPortfolio, "actNewPortfolio");
            this.actNewPortfolio.Click += new System.EventHandler(this.actNewPortfolio_Click);
            // 
            // actSavePortfolio
            // 
            this.actSavePortfolio.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Save2;
            this.actSavePortfolio.IntroductionDate = new System.DateTime(2011, 11, 1, 20, 10, 58, 860);
            this.actSavePortfolio.IsLocal = true;
            this.actSavePortfolio.Name = "actSavePortfolio";
            resources.ApplyResources(this.actSavePortfolio, "actSavePortfolio");
            this.actSavePortfolio.Click += new System.EventHandler(this.actSavePortfolio_Click);
            // 
            // actSavePortfolioAs
            // 
            this.actSavePortfolioAs.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.SaveAs;
            this.actSavePortfolioAs.IntroductionDate = new System.DateTime(2011, 11, 1, 20, 33, 1, 421);
            this.actSavePortfolioAs.IsLocal = true;
            this.actSavePortfolioAs.Name = "actSavePortfolioAs";
            resources.ApplyResources(this.actSavePortfolioAs, "actSavePortfolioAs");
            this.actSavePortfolioAs.Click += new System.EventHandler(this.actSavePortfolioAs_Click);
            // 
            // actDeletePortfolio
            // 
            this.actDeletePortfolio.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Delete;
            this.actDeletePortfolio.IntroductionDate = new System.DateTime(2011, 11, 1, 20, 11, 14, 722);
            this.actDeletePortfolio.IsLocal = true;
            this.actDeletePortfolio.Name = "actDeletePortfolio";
            resources.ApplyResources(this.actDeletePortfolio, "actDeletePortfolio");
            this.actDeletePortfolio.Click += new System.EventHandler(this.actDeletePortfolio_Click);
            // 
            // actPortfolioList
            // 
            this.actPortfolioList.HasCases = true;
            this.actPortfolioList.IntroductionDate = new System.DateTime(2011, 11, 1, 20, 10, 34, 444);
            this.actPortfolioList.IsLocal = true;
            this.actPortfolioList.Name = "actPortfolioList";
            resources.ApplyResources(this.actPortfolioList, "actPortfolioList");
            this.actPortfolioList.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actPortfolioList_CaseClick);
            // 
            // actComparePortfolio
            // 
            this.actComparePortfolio.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Eye;
            this.actComparePortfolio.IntroductionDate = new System.DateTime(2014, 2, 19, 12, 57, 0, 0);
            this.actComparePortfolio.Name = "actComparePortfolio";
            resources.ApplyResources(this.actComparePortfolio, "actComparePortfolio");
            this.actComparePortfolio.Click += new System.EventHandler(this.actComparePortfolio_Click);
            // 
            // MarginCalculatorPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbCalculatorPage);
            this.MinimumSize = new System.Drawing.Size(269, 243);
            this.Name = "MarginCalculatorPage";
            this.gbCalculatorPage.ResumeLayout(false);
            this.gbCalculatorPage.PerformLayout();
            this.ddmPortfolio.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        public System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        public BRIRETO.WinForms.ActionList.ActionList actionList;
        private HypoPositionsExtListView lvPositions;
        private BRIRETO.WinForms.ActionList.ActionGroup groupListActions;
        private BRIRETO.WinForms.ActionList.Action actAddPos;
        private BRIRETO.WinForms.ActionList.Action actRemovePos;
        private BRIRETO.WinForms.ActionList.Action actImport;
        private BRIRETO.WinForms.ActionList.Action actWhatIfExecuted;
        private BRIRETO.WinForms.ActionList.ActionGroup groupPortfolios;
        private BRIRETO.WinForms.ActionList.Action actPortfolioList;
        private BRIRETO.WinForms.ActionList.Action actSavePortfolio;
        private BRIRETO.WinForms.ActionList.Action actDeletePortfolio;
        private BRIRETO.WinForms.ActionList.ActionGroup groupCalculations;
        private BRIRETO.WinForms.ActionList.Action actRequestCalculations;
        private BRIRETO.WinForms.ActionList.Action actSavePortfolioAs;
        private BRIRETO.WinForms.ActionList.Action actNewPortfolio;
        private System.Windows.Forms.GroupBox gbCalculatorPage;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnClearAll;
        private System.Windows.Forms.Button btnCalculate;
        private BRIRETO.WinForms.Controls.SplitButton sbtnPortfolio;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbTotalInit;
        private System.Windows.Forms.TextBox tbTotalMaint;
        private BRIRETO.WinForms.ActionList.Action actComparePortfolio;
        private System.Windows.Forms.ContextMenuStrip ddmPortfolio;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripSeparator tssPortfolioListSeparator;
        private System.Windows.Forms.CheckBox cbCompare;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnAdd;
        private BRIRETO.WinForms.ActionList.Action actRemoveAll;
        private System.Windows.Forms.ToolTip controlsToolTip;
    }
}
