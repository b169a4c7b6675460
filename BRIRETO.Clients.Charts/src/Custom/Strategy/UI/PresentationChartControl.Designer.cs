namespace BRIRETO.Clients.Charts.Custom.Strategy.UI
{
    public partial class PresentationChartControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PresentationChartControl));
            this.actionList = new BRIRETO.WinForms.ActionList.ActionList(this.components);
            this.presentationChart = new BRIRETO.Clients.Charts.Custom.Strategy.UI.PresentationChart();
            this.toolStripChart = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.cmbFilter = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.cmbData = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.groupCharts = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actTradeFilter = new BRIRETO.WinForms.ActionList.Action();
            this.actPresentationData = new BRIRETO.WinForms.ActionList.Action();
            this.actShowDateTimes = new BRIRETO.WinForms.ActionList.Action();
            this.toolStripChart.SuspendLayout();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupCharts);
            this.actionList.DesignAtRuntime = false;
            this.actionList.UpdateEnabled = true;
            // 
            // presentationChart
            // 
            this.presentationChart.CheckResolution = false;
            this.presentationChart.DateTimeLabels = true;
            this.presentationChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.presentationChart.LegendX = "Trades";
            this.presentationChart.Location = new System.Drawing.Point(0, 25);
            this.presentationChart.Name = "presentationChart";
            this.presentationChart.Size = new System.Drawing.Size(639, 331);
            this.presentationChart.TabIndex = 3;
            // 
            // toolStripChart
            // 
            this.toolStripChart.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripChart.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.cmbFilter,
            this.toolStripLabel2,
            this.cmbData,
            this.toolStripSeparator1,
            this.toolStripButton1});
            this.toolStripChart.Location = new System.Drawing.Point(0, 0);
            this.toolStripChart.Name = "toolStripChart";
            this.toolStripChart.Size = new System.Drawing.Size(639, 25);
            this.toolStripChart.TabIndex = 2;
            this.toolStripChart.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(36, 22);
            this.toolStripLabel1.Text = "Filter:";
            // 
            // cmbFilter
            // 
            this.cmbFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFilter.Name = "cmbFilter";
            this.cmbFilter.Size = new System.Drawing.Size(121, 25);
            this.cmbFilter.ToolTipText = "Trade Filter";
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(34, 22);
            this.toolStripLabel2.Text = "Data:";
            // 
            // cmbData
            // 
            this.cmbData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbData.Name = "cmbData";
            this.cmbData.Size = new System.Drawing.Size(121, 25);
            this.cmbData.ToolTipText = "Presentation Data";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // groupCharts
            // 
            this.groupCharts.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actTradeFilter,
            this.actPresentationData,
            this.actShowDateTimes});
            this.groupCharts.Name = "groupCharts";
            resources.ApplyResources(this.groupCharts, "groupCharts");
            // 
            // actTradeFilter
            // 
            this.actTradeFilter.AutoUsing = false;
            this.actTradeFilter.HasCases = true;
            this.actTradeFilter.IntroductionDate = new System.DateTime(2008, 4, 23, 13, 57, 37, 468);
            this.actTradeFilter.Name = "actTradeFilter";
            this.actTradeFilter.Text = "Trade Filter";
            resources.ApplyResources(this.actTradeFilter, "actTradeFilter");
            this.actTradeFilter.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actTradeFilter_CaseClick);
            // 
            // actPresentationData
            // 
            this.actPresentationData.AutoUsing = false;
            this.actPresentationData.HasCases = true;
            this.actPresentationData.IntroductionDate = new System.DateTime(2008, 4, 23, 13, 58, 1, 281);
            this.actPresentationData.Name = "actPresentationData";
            this.actPresentationData.Text = "Presentation Data";
            resources.ApplyResources(this.actPresentationData, "actPresentationData");
            this.actPresentationData.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actPresentationData_CaseClick);
            // 
            // actShowDateTimes
            // 
            this.actShowDateTimes.AutoUsing = false;
            this.actShowDateTimes.IntroductionDate = new System.DateTime(2008, 4, 25, 16, 17, 34, 562);
            this.actShowDateTimes.Name = "actShowDateTimes";
            this.actShowDateTimes.Text = "Show Date/Times";
            resources.ApplyResources(this.actShowDateTimes, "actShowDateTimes");
            this.actShowDateTimes.Click += new System.EventHandler(this.actShowDateTimes_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(104, 22);
            this.toolStripButton1.Text = "Show Date/Times";
            this.toolStripButton1.ToolTipText = "Show Date/Times";
            // 
            // PresentationChartControlControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.presentationChart);
            this.Controls.Add(this.toolStripChart);
            this.Name = "PresentationChartControlControl";
            this.Size = new System.Drawing.Size(639, 356);
            this.toolStripChart.ResumeLayout(false);
            this.toolStripChart.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public BRIRETO.WinForms.ActionList.ActionList actionList;
        private PresentationChart presentationChart;
        private System.Windows.Forms.ToolStrip toolStripChart;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox cmbFilter;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripComboBox cmbData;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private BRIRETO.WinForms.ActionList.ActionGroup groupCharts;
        private BRIRETO.WinForms.ActionList.Action actTradeFilter;
        private BRIRETO.WinForms.ActionList.Action actPresentationData;
        private BRIRETO.WinForms.ActionList.Action actShowDateTimes;
    }
}
