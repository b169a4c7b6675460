using System;
using System.ComponentModel;
using System.Windows.Forms;
using BRIRETO.WinForms.Controls;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.Clients.WinForms.Properties;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using System.Linq;
using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.News.UI {
    [BusinessPanel("Financial News Browser", MultipleMode = default(MultipleMode))]
    public class NewsBrowserPanel : BasePanel
    {
        private BrowserPanel _activeWebBrowser;

        [XmlSerializable] public bool IsDefault = true;
        [XmlSerializable] public int SelectTabIndex = -1;

        public NewsBrowserPanel()
        {
            InitializeComponent();
        }

        public override StatusStrip StatusStrip => statusStrip;

        protected override void OnHide()
        {
            SelectTabIndex = tabControl.SelectedIndex;
            IsDefault = false;

            tabControl.SelectedIndexChanged -= (tabControl_SelectedIndexChanged);

            foreach (TabPage page in tabControl.TabPages)
                page.Dispose();
            tabControl.TabPages.Clear();
            _activeWebBrowser = null;

            actStop.Enabled = false;
            actBack.Enabled = false;
            actForward.Enabled = false;
            actRefesh.Enabled = false;
            actCloseTab.Enabled = false;

            if (DockContainer != null)
            {
                DockContainer.Configured -= OnConfigured;
            }

            status.Text = string.Empty;
            progressBar.Value = 0;
            progressBar.Visible = false;

            base.OnHide();
        }
        protected override void OnShow()
        {
            base.OnShow();
            RestoreDefaultLayout();

            tabControl.SelectedIndexChanged += (tabControl_SelectedIndexChanged);
            cbURL.Focus();
            cbURL.Text = "";

            if (SelectTabIndex >= 0 && tabControl.TabPages.Count > SelectTabIndex)
                tabControl.SelectedIndex = SelectTabIndex;

            if (DockContainer != null)
            {
                DockContainer.Configured += OnConfigured;
            }
        }

        private void OnConfigured(object sender, System.EventArgs e)
        {
            if (DockContainer.ToolStrips == null)
            {
                return;
            }
            foreach (ToolStrip toolStrip in DockContainer.ToolStrips)
            {
                toolStrip.Stretch = true;

                if (toolStrip.Items.Count==0)
                {
                    foreach (var group in actionList.ActionGroups)
                    {
                        if (toolStrip.Items.Count > 0)
                            toolStrip.Items.Add(new ToolStripSeparator());

                        foreach (var action in group.Actions)
                        {
                            var button = StripConfigureForm.CreateButtonFor(action);
                            DockContainer.ActionList.SetAction(button, action.Name);
                            toolStrip.Items.Add(button);
                        }
                    }

                    foreach (ToolStripItem item in toolStrip.Items)
                    {
                        item.DisplayStyle = ToolStripItemDisplayStyle.Image;
                        item.Visible = true;
                    }
                }

            }
        }

        private void RestoreDefaultLayout()
        {
            if (!IsDefault)
            {
                return;
            }

            DockContainer.ShowToolBars = true;
            DockContainer.TopHeader = true;
            DockContainer.LockToolBars = false;
            DockContainer.DefaultDockProperties.StatusBar = false;

            if (DockContainer.ToolStrips != null)
            {
                foreach (ToolStrip toolStrip in DockContainer.ToolStrips)
                {
                    var stripControl = toolStrip;
                    stripControl.Stretch = true;
                    foreach (ToolStripItem item in stripControl.Items)
                    {
                        item.DisplayStyle = ToolStripItemDisplayStyle.Image;
                    }
                }
            }
        }

        public static NewsBrowserPanel CreateBrowser()
        {
            var browser = ViewManager.Manager.GetPanels<NewsBrowserPanel>().HeadOrNone().IfNone(() => new NewsBrowserPanel());

            ViewManager.Manager.Activate(browser, false);

            return browser;
        }

        public void AddNews(NewsItem news)
        {
            tabControl.TabPages.Cast<TabPage>().Find(page =>
            {
                var newsItem = page.Tag as NewsItem;
                return newsItem != null && newsItem == news;
            }).Match(tabPage =>
            {
                tabControl.SelectedTab = tabPage;
            }, () =>
            {
                CreateNewWebBrowser(news);
                Go(news.Url);
            });
        }

        private void SetActiveWebBrowser()
        {
            var page = tabControl.SelectedTab;
            if (page == null)
                return;

            for (int i = 0; i < page.Controls.Count; i++)
            {
                if (page.Controls[i] is BrowserPanel web)
                {
                    _activeWebBrowser = web;
                    var tag = _activeWebBrowser.Tag as BrowserTag;
                    tag.TabIndex = tabControl.SelectedIndex;
                    actBack.Enabled = tag.CanBack;
                    actForward.Enabled = tag.CanForward;
                    UpdateUrl();
                    return;
                }
            }
        }

        private void Go(string url)
        {           
             if (String.IsNullOrEmpty(url))
                return;

             if (tabControl.TabPages.Count == 0)
                 CreatePage(url);

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                _activeWebBrowser.SafeNavigate(url);
            }
            finally
            {
                cbURL.Text = url;
                if (cbURL.Items.IndexOf(url) == -1)
                    cbURL.Items.Add(url);
                Cursor.Current = Cursors.Default;
            }
        }

        private void CreateNewWebBrowser(NewsItem news)
        {
            if (news != null)
            {
                for (var i = tabControl.TabCount; i >= 1; i--)
                {
                    var page = tabControl.TabPages[i - 1];
                    if (!(page.Tag is NewsItem))
                    {
                        tabControl.TabPages.RemoveAt(i - 1);
                        page.Dispose();
                    }
                }
            }

            var tag = new BrowserTag {News = news};
            var tpNew = new TabPage
            {
                ImageIndex = 7,
                Tag = news,
                Padding = new Padding(0, 0, 0, 0),
            };

            BrowserPanel web = new BrowserPanel(browser =>
            {
                browser.ScriptErrorsSuppressed = true;
                browser.WebBrowserShortcutsEnabled = false;
                browser.Navigating += webBrowser_Navigating;
                browser.DocumentCompleted += webBrowser_DocumentCompleted;
                browser.Navigated += webBrowser_Navigated;
                browser.ProgressChanged += webBrowser_ProgressChanged;
                browser.StatusTextChanged += webBrowser_StatusTextChanged;
                browser.DocumentTitleChanged += webBrowser_TitleChanged;
                browser.CanGoBackChanged += webBrowser_StateChanged;
                browser.CanGoForwardChanged += webBrowser_StateChanged;
                browser.Tag = tag;
            })
            {
                Dock = DockStyle.Fill,
                Tag = tag,
            };

            tpNew.Controls.Add(web);

            tabControl.TabPages.Add(tpNew);
            tabControl.SelectedTab = tpNew;
            actCloseTab.Enabled = tabControl.TabPages.Count > 1;
            if (_activeWebBrowser == null)
                _activeWebBrowser = web;
        }

        private void cbURL_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                Go(cbURL.Text);
        }

        private void BrowserWindow_Load(object sender, EventArgs e)
        {
            
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetActiveWebBrowser();
        }

        private void actClose_Click(object sender, EventArgs e)
        {
            var newSelectedIndex = tabControl.SelectedIndex;
            if (tabControl.SelectedIndex - 1 > -1)
            {
                newSelectedIndex = tabControl.SelectedIndex - 1;
            }
            _activeWebBrowser?.SafeAction(wb => wb.Stop());
            Completed();

            tabControl.SelectedTab.Dispose();
            actCloseTab.Enabled = tabControl.TabCount > 1;

            if (tabControl.TabCount>0)
                tabControl.SelectedIndex = newSelectedIndex;
        }

        private void actNew_Click(object sender, EventArgs e)
        {
            CreatePage();
        }

        private void CreatePage(string url= "about:blank")
        {
            CreateNewWebBrowser(null);
            ActiveControl = cbURL;
            cbURL.Text = url;
            Go(url);
            actCloseTab.Enabled = tabControl.TabPages.Count > 1;
        }

        private void actHome_Click(object sender, EventArgs e)
        {
            if (tabControl.TabPages.Count == 0)
                CreatePage();

            cbURL.Text = String.Empty;
            _activeWebBrowser.SafeAction(wb => wb.GoHome());
        }

        private void actRefresh_Click(object sender, EventArgs e)
        {
            _activeWebBrowser.Refresh();
        }

        private void actStop_Click(object sender, EventArgs e)
        {
            _activeWebBrowser.SafeAction(wb =>
            {
                wb.Stop();
            });
            
            status.Text = BRIRETO.WinForms.Classes.Resources.Localize("Stopped");
            progressBar.Value = 0;
        }

        private void actForward_Click(object sender, EventArgs e)
        {
            _activeWebBrowser.SafeAction(wb => wb.GoForward());
        }

        private void actBack_Click(object sender, EventArgs e)
        {
            _activeWebBrowser.SafeAction(wb => wb.GoBack());
        }

        private void contextMenu_Opening(object sender, CancelEventArgs e)
        {
            this.miCloseTab.Enabled = tabControl.TabCount > 1;
        }

        private void progressBar_VisibleChanged(object sender, EventArgs e)
        {
            progressBar.Visible = progressBar.Value > 0 && progressBar.Value < 100;
        }

        private void btnGo_Click(object sender, EventArgs e)
        {
            Go(cbURL.Text);
        }
       
        private void webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (((BrowserTag)_activeWebBrowser.Tag).TabIndex != tabControl.SelectedIndex)
                return;

            actStop.Enabled = true;
            status.Text = BRIRETO.WinForms.Classes.Resources.Localize("Loading...");
        }

        private void webBrowser_StateChanged(object sender, EventArgs e)
        {
            var tag = (BrowserTag) _activeWebBrowser.Tag;
            _activeWebBrowser.SafeAction(wb =>
            {
                tag.CanBack = wb.CanGoBack;
                tag.CanForward = wb.CanGoForward;
            });
            _activeWebBrowser.Tag = tag;

            if (tag.TabIndex != tabControl.SelectedIndex) return;
            actForward.Enabled = tag.CanForward;
            actBack.Enabled = tag.CanBack;

        }

        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            var tag = (BrowserTag)_activeWebBrowser.Tag;
            _activeWebBrowser.SafeAction(wb =>
            {
                if (wb.ReadyState == WebBrowserReadyState.Complete && tag.TabIndex == tabControl.SelectedIndex)
                {
                    progressBar.Value = 0;
                    progressBar.Visible = false;
                }
            });
            UpdateUrl();
        }

        private void webBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            if (((WebBrowser)sender).Parent?.Parent != tabControl.SelectedTab) return;
            Completed();
        }

        private void Completed()
        {
            Cursor.Current = Cursors.Default;
            actStop.Enabled = false;
            actHome.Enabled = true;
            actRefesh.Enabled = true;
            progressBar.Value = 0;
            status.Text = "";
            UpdateUrl();
        }

        private void webBrowser_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
        {
            var tag = (BrowserTag)_activeWebBrowser.Tag;
            if (tabControl.SelectedIndex != tag.TabIndex) return;

            _activeWebBrowser.SafeAction(wb =>
            {
                progressBar.Visible = true;
                if (e.CurrentProgress > 0 && e.MaximumProgress > 0)
                {
                    progressBar.Maximum = (int)e.MaximumProgress;
                    progressBar.Value = (int)Math.Min(e.CurrentProgress, e.MaximumProgress);
                }
                else
                {
                    if (wb.ReadyState == WebBrowserReadyState.Complete)
                    {
                        progressBar.Value = 0;
                        progressBar.Visible = false;
                    }
                }
            });
        }

        private void webBrowser_StatusTextChanged(object sender, EventArgs e)
        {
            var tag = (BrowserTag)_activeWebBrowser.Tag;
            _activeWebBrowser.SafeAction(wb => { status.Text = tag.TabIndex == tabControl.SelectedIndex ? wb.StatusText : ""; });

        }

        private void webBrowser_TitleChanged(object sender, EventArgs e)
        {
            var wb = (WebBrowser)sender;
            if (wb.Parent?.Parent is TabPage page)
                page.Text = wb.DocumentTitle;
            UpdateUrl();
        }

        private void UpdateUrl()
        {
            _activeWebBrowser.SafeAction(wb =>
            {
                if (wb.Url != null)
                    cbURL.Text = wb.Url.ToString();
            });
        }

        private IContainer components;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel status;
        private ToolStripProgressBar progressBar;
        private TabControl tabControl;
        private ComboBox cbURL;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem miCloseTab;
        private ToolStripMenuItem miNewtab;
        private ActionGroup agTabs;
        private BRIRETO.WinForms.ActionList.Action actNew;
        private BRIRETO.WinForms.ActionList.Action actCloseTab;
        private ActionGroup agNavigation;
        private BRIRETO.WinForms.ActionList.Action actBack;
        private BRIRETO.WinForms.ActionList.Action actForward;
        private BRIRETO.WinForms.ActionList.Action actStop;
        private BRIRETO.WinForms.ActionList.Action actRefesh;
        private BRIRETO.WinForms.ActionList.Action actHome;
        private Panel panel;
        private Button btnGo;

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
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NewsBrowserPanel));
            this.statusStrip = new StatusStrip();
            this.status = new ToolStripStatusLabel();
            this.progressBar = new ToolStripProgressBar();
            this.tabControl = new TabControl();
            this.contextMenu = new ContextMenuStrip(this.components);
            this.miNewtab = new ToolStripMenuItem();
            this.miCloseTab = new ToolStripMenuItem();
            this.cbURL = new ComboBox();
            this.agTabs = new ActionGroup();
            this.actNew = new BRIRETO.WinForms.ActionList.Action();
            this.actCloseTab = new BRIRETO.WinForms.ActionList.Action();
            this.agNavigation = new ActionGroup();
            this.actBack = new BRIRETO.WinForms.ActionList.Action();
            this.actForward = new BRIRETO.WinForms.ActionList.Action();
            this.actStop = new BRIRETO.WinForms.ActionList.Action();
            this.actRefesh = new BRIRETO.WinForms.ActionList.Action();
            this.actHome = new BRIRETO.WinForms.ActionList.Action();
            this.panel = new Panel();
            this.btnGo = new Button();
            ((ISupportInitialize)(this.actionList)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.contextMenu.SuspendLayout();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.agTabs);
            this.actionList.ActionGroups.Add(this.agNavigation);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = ColorDepth.Depth24Bit;
            this.imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList.ImageStream");
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "close.gif");
            this.imageList.Images.SetKeyName(2, "");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "stop.png");
            this.imageList.Images.SetKeyName(5, "refresh.gif");
            this.imageList.Images.SetKeyName(6, "");
            this.imageList.Images.SetKeyName(7, "Web.png");
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new ToolStripItem[] {
            this.status,
            this.progressBar});
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.SizingGrip = false;
            // 
            // status
            // 
            this.status.MergeIndex = 1;
            this.status.Name = "status";
            resources.ApplyResources(this.status, "status");
            // 
            // progressBar
            // 
            this.progressBar.Alignment = ToolStripItemAlignment.Right;
            this.progressBar.MergeIndex = 2;
            this.progressBar.Name = "progressBar";
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Style = ProgressBarStyle.Continuous;
            this.progressBar.VisibleChanged += new EventHandler(this.progressBar_VisibleChanged);
            // 
            // tabControl
            // 
            this.tabControl.ContextMenuStrip = this.contextMenu;
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.ImageList = this.imageList;
            this.tabControl.Multiline = true;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new ToolStripItem[] {
            this.miNewtab,
            this.miCloseTab});
            this.contextMenu.Name = "contextMenu";
            resources.ApplyResources(this.contextMenu, "contextMenu");
            this.contextMenu.Opening += new CancelEventHandler(this.contextMenu_Opening);
            // 
            // miNewtab
            // 
            this.actionList.SetAction(this.miNewtab, "actNew");
            resources.ApplyResources(this.miNewtab, "miNewtab");
            this.miNewtab.Name = "miNewtab";
            // 
            // miCloseTab
            // 
            this.actionList.SetAction(this.miCloseTab, "actCloseTab");
            resources.ApplyResources(this.miCloseTab, "miCloseTab");
            this.miCloseTab.Name = "miCloseTab";
            // 
            // cbURL
            // 
            resources.ApplyResources(this.cbURL, "cbURL");
            this.cbURL.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.cbURL.AutoCompleteSource = AutoCompleteSource.AllUrl;
            this.cbURL.FormattingEnabled = true;
            this.cbURL.Name = "cbURL";
            this.cbURL.KeyDown += new KeyEventHandler(this.cbURL_KeyDown);
            // 
            // agTabs
            // 
            this.agTabs.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actNew,
            this.actCloseTab});
            this.agTabs.Name = "agTabs";
            resources.ApplyResources(this.agTabs, "agTabs");
            // 
            // actNew
            // 
            this.actNew.ImageIndex = 0;
            this.actNew.Name = "actNew";
            this.actNew.Shortcut = Keys.Control | Keys.T;
            resources.ApplyResources(this.actNew, "actNew");
            this.actNew.Click += new EventHandler(this.actNew_Click);
            // 
            // actCloseTab
            // 
            this.actCloseTab.Enabled = false;
            this.actCloseTab.ImageIndex = 1;
            this.actCloseTab.Name = "actCloseTab";
            this.actCloseTab.Shortcut = Keys.Control | Keys.W;
            resources.ApplyResources(this.actCloseTab, "actCloseTab");
            this.actCloseTab.Click += new EventHandler(this.actClose_Click);
            // 
            // agNavigation
            // 
            this.agNavigation.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actBack,
            this.actForward,
            this.actStop,
            this.actRefesh,
            this.actHome});
            this.agNavigation.Name = "agNavigation";
            resources.ApplyResources(this.agNavigation, "agNavigation");
            // 
            // actBack
            // 
            this.actBack.Enabled = false;
            this.actBack.ImageIndex = 2;
            this.actBack.Name = "actBack";
            this.actBack.Shortcut = Keys.Alt | Keys.Left;
            resources.ApplyResources(this.actBack, "actBack");
            this.actBack.Click += new EventHandler(this.actBack_Click);
            // 
            // actForward
            // 
            this.actForward.Enabled = false;
            this.actForward.ImageIndex = 3;
            this.actForward.Name = "actForward";
            this.actForward.Shortcut = Keys.Alt | Keys.Right;
            resources.ApplyResources(this.actForward, "actForward");
            this.actForward.Click += new EventHandler(this.actForward_Click);
            // 
            // actStop
            // 
            this.actStop.Enabled = false;
            this.actStop.ImageIndex = 4;
            this.actStop.Name = "actStop";
            resources.ApplyResources(this.actStop, "actStop");
            this.actStop.Click += new EventHandler(this.actStop_Click);
            // 
            // actRefesh
            // 
            this.actRefesh.Enabled = false;
            this.actRefesh.ImageIndex = 5;
            this.actRefesh.Name = "actRefesh";
            this.actRefesh.Shortcut = Keys.Control | Keys.R;
            resources.ApplyResources(this.actRefesh, "actRefesh");
            this.actRefesh.Click += new EventHandler(this.actRefresh_Click);
            // 
            // actHome
            // 
            this.actHome.ImageIndex = 6;
            this.actHome.Name = "actHome";
            this.actHome.Shortcut = Keys.Control | Keys.H;
            resources.ApplyResources(this.actHome, "actHome");
            this.actHome.Click += new EventHandler(this.actHome_Click);
            // 
            // panel
            // 
            this.panel.Controls.Add(this.btnGo);
            this.panel.Controls.Add(this.cbURL);
            resources.ApplyResources(this.panel, "panel");
            this.panel.Name = "panel";
            // 
            // btnGo
            // 
            resources.ApplyResources(this.btnGo, "btnGo");
            this.btnGo.FlatAppearance.BorderSize = 0;
            this.btnGo.Image = Properties.NewsResources.GoLtrHS;
            this.btnGo.Name = "btnGo";
            this.btnGo.UseVisualStyleBackColor = true;
            this.btnGo.Click += new EventHandler(this.btnGo_Click);
            // 
            // NewsBrowserPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.panel);
            this.HeaderText = "Financial News Browser";
            this.MinimumSize = new System.Drawing.Size(300, 123);
            this.Name = "NewsBrowserPanel";
            this.TabHeader = "Financial News Browser";
            this.Load += new EventHandler(this.BrowserWindow_Load);
            ((ISupportInitialize)(this.actionList)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.contextMenu.ResumeLayout(false);
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
