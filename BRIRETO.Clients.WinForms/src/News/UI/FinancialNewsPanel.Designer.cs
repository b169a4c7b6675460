namespace BRIRETO.Clients.WinForms.News.UI
{
	partial class FinancialNewsPanel
	{
		private System.ComponentModel.IContainer components;
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FinancialNewsPanel));
			NewsItemView newsItemView2 = new NewsItemView();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miSettings = new System.Windows.Forms.ToolStripMenuItem();
			this.markAsReadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.markToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.actionGroupGeneric = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actSettings = new BRIRETO.WinForms.ActionList.Action();
			this.actSetRead = new BRIRETO.WinForms.ActionList.Action();
			this.actSetReadFeed = new BRIRETO.WinForms.ActionList.Action();
			this.searchPattern = new System.Windows.Forms.TextBox();
			this.btnFind = new System.Windows.Forms.Button();
			this.linkLabelTitle = new System.Windows.Forms.LinkLabel();
			this.labelSource = new System.Windows.Forms.Label();
			this.labelDate = new System.Windows.Forms.Label();
			this.panelTop = new System.Windows.Forms.Panel();
			this.listViewNews = new NewsItemListView();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.webBrowser = new BRIRETO.WinForms.Controls.BrowserPanel();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.contextMenuStrip.SuspendLayout();
			this.panelTop.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// actionList
			// 
			this.actionList.ActionGroups.AddRange(new BRIRETO.WinForms.ActionList.ActionGroup[] {
			this.actionGroupGeneric});
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.miSettings,
			this.markAsReadToolStripMenuItem,
			this.markToolStripMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			// 
			// miSettings
			// 
			this.actionList.SetAction(this.miSettings, "actSettings");
			this.miSettings.Name = "miSettings";
			resources.ApplyResources(this.miSettings, "miSettings");
			// 
			// markAsReadToolStripMenuItem
			// 
			this.actionList.SetAction(this.markAsReadToolStripMenuItem, "actSetRead");
			this.markAsReadToolStripMenuItem.Name = "markAsReadToolStripMenuItem";
			resources.ApplyResources(this.markAsReadToolStripMenuItem, "markAsReadToolStripMenuItem");
			// 
			// markToolStripMenuItem
			// 
			this.actionList.SetAction(this.markToolStripMenuItem, "actSetReadFeed");
			this.markToolStripMenuItem.Name = "markToolStripMenuItem";
			resources.ApplyResources(this.markToolStripMenuItem, "markToolStripMenuItem");
			// 
			// actionGroupGeneric
			// 
			this.actionGroupGeneric.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
			this.actSettings,
			this.actSetRead,
			this.actSetReadFeed});
			this.actionGroupGeneric.Name = "actionGroupGeneric";
			resources.ApplyResources(this.actionGroupGeneric, "actionGroupGeneric");
			// 
			// actSettings
			// 
			this.actSettings.Name = "actSettings";
			resources.ApplyResources(this.actSettings, "actSettings");
			this.actSettings.Click += new System.EventHandler(this.actSettings_Click);
			// 
			// actSetRead
			// 
			this.actSetRead.Name = "actSetRead";
			resources.ApplyResources(this.actSetRead, "actSetRead");
			this.actSetRead.Click += new System.EventHandler(this.actSetRead_Click);
			// 
			// actSetReadFeed
			// 
			this.actSetReadFeed.Name = "actSetReadFeed";
			resources.ApplyResources(this.actSetReadFeed, "actSetReadFeed");
			this.actSetReadFeed.Click += new System.EventHandler(this.actSetReadFeed_Click);
			// 
			// searchPattern
			// 
			resources.ApplyResources(this.searchPattern, "searchPattern");
			this.searchPattern.Name = "searchPattern";
			this.searchPattern.TextChanged += new System.EventHandler(this.searchPattern_TextChanged);
			this.searchPattern.KeyDown += new System.Windows.Forms.KeyEventHandler(this.searchPattern_KeyDown);
			// 
			// btnFind
			// 
			resources.ApplyResources(this.btnFind, "btnFind");
			this.btnFind.Image = global::BRIRETO.Clients.WinForms.Properties.NewsResources.Find;
			this.btnFind.Name = "btnFind";
			this.btnFind.UseVisualStyleBackColor = true;
			this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
			// 
			// linkLabelTitle
			// 
			resources.ApplyResources(this.linkLabelTitle, "linkLabelTitle");
			this.linkLabelTitle.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
			this.linkLabelTitle.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.linkLabelTitle.Name = "linkLabelTitle";
			this.linkLabelTitle.TabStop = true;
			this.linkLabelTitle.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
			this.linkLabelTitle.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelTitle_LinkClicked);
			// 
			// labelSource
			// 
			resources.ApplyResources(this.labelSource, "labelSource");
			this.labelSource.Name = "labelSource";
			// 
			// labelDate
			// 
			resources.ApplyResources(this.labelDate, "labelDate");
			this.labelDate.Name = "labelDate";
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.listViewNews);
			this.panelTop.Controls.Add(this.searchPattern);
			this.panelTop.Controls.Add(this.btnFind);
			resources.ApplyResources(this.panelTop, "panelTop");
			this.panelTop.Name = "panelTop";
			// 
			// listViewNews
			// 
			this.listViewNews.Activation = System.Windows.Forms.ItemActivation.TwoClick;
			this.listViewNews.AllowColumnReorder = true;
			resources.ApplyResources(this.listViewNews, "listViewNews");
			this.listViewNews.ColumnView = newsItemView2;
			this.listViewNews.ContextMenuStrip = this.contextMenuStrip;
			this.listViewNews.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Back;
			this.listViewNews.FullRowSelect = true;
			this.listViewNews.MultiSelect = false;
			this.listViewNews.Name = "listViewNews";
			this.listViewNews.SelectedObject = null;
			this.listViewNews.SortColumn = "NewsItem";
			this.listViewNews.SortReverse = false;
			this.listViewNews.UseCompatibleStateImageBehavior = false;
			this.listViewNews.View = System.Windows.Forms.View.Details;
			this.listViewNews.VirtualMode = true;
			this.listViewNews.SelectedObjectChanged += new BRIRETO.WinForms.ExtListView.BaseExtListView<NewsItem, NewsItemList>.OnSelectedObjectChangedEvent(this.OnNewsSelected);
			this.listViewNews.ItemActivate += new System.EventHandler(this.listViewNews_ItemActivate);
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.Add(this.webBrowser);
			this.panelBottom.Controls.Add(this.linkLabelTitle);
			this.panelBottom.Controls.Add(this.labelSource);
			this.panelBottom.Controls.Add(this.labelDate);
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.Name = "panelBottom";
			// 
			// webBrowser
			// 
			resources.ApplyResources(this.webBrowser, "webBrowser");
			this.webBrowser.BackColor = System.Drawing.Color.Transparent;
			this.webBrowser.DocumentText = "";
			this.webBrowser.Name = "webBrowser";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelTop);
			this.Controls.Add(this.panelBottom);
			this.MinimumSize = new System.Drawing.Size(200, 123);
			this.Name = "FinancialNewsPanel";
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
			this.panelTop.ResumeLayout(false);
			this.panelTop.PerformLayout();
			this.panelBottom.ResumeLayout(false);
			this.panelBottom.PerformLayout();
			this.ResumeLayout(false);
		}
		private NewsItemListView listViewNews;
		private BRIRETO.WinForms.ActionList.ActionGroup actionGroupGeneric;
		private BRIRETO.WinForms.ActionList.Action actSettings;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem miSettings;
		private System.Windows.Forms.TextBox searchPattern;
		private System.Windows.Forms.Button btnFind;
		private System.Windows.Forms.LinkLabel linkLabelTitle;
		private System.Windows.Forms.Label labelSource;
		private System.Windows.Forms.Label labelDate;
		private System.Windows.Forms.Panel panelTop;
		private System.Windows.Forms.Panel panelBottom;
		private BRIRETO.WinForms.Controls.BrowserPanel webBrowser;
		private BRIRETO.WinForms.ActionList.Action actSetRead;
		private System.Windows.Forms.ToolStripMenuItem markAsReadToolStripMenuItem;
		private BRIRETO.WinForms.ActionList.Action actSetReadFeed;
		private System.Windows.Forms.ToolStripMenuItem markToolStripMenuItem;
	}
}
