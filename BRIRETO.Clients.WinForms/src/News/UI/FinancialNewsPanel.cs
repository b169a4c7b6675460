/*
 * Provides a dockable panel that lists news for one security, or only news tied to no security
 * when Security is empty, optionally narrowed to one provider, and shows the selected item's
 * description in an embedded browser under the list. The static factories reuse an open panel with
 * the same Security and no provider filter before building a new one. OnShow attaches the store
 * and settings handlers and subscribes to the store, and OnHide undoes all of it, so the two must
 * stay paired. Incoming items pass AddNewsItem and VerifyCriteria before joining
 * listViewNews.List. Settings changes redo the detail layout and row height, and the search box
 * and context menu search items and mark them read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Clients.WinForms.Properties;
using BRIRETO.Utils;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Controls;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.Docking.Split;
using BRIRETO.WinForms.ExtListView;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.News.UI
{
    [BusinessPanel("Financial News", SuperCategory = "Financial News",
                   CreateViewMethodName = "CreateNewView", MultipleMode = MultipleMode.Multiple)]
    public partial class FinancialNewsPanel : BasePanel
    {
        /// <summary>
        /// Compared against each item's Securities in AddNewsItem; empty selects only items with no
        /// securities and gives the "All News" header.
        /// </summary>
        [XmlSerializable]
        public string Security { get; set; }
        /// <summary>
        /// Used only for the header text and, with Security, as the key for NewsStore Subscribe and
        /// Unsubscribe.
        /// </summary>
        [XmlSerializable]
        public string Symbol { get; set; }
        /// <summary>
        /// Copied into vSplit in OnShow and read back from it in OnHide, so a value set while the
        /// panel is shown takes effect at the next show and is replaced at hide.
        /// </summary>
        [XmlSerializable]
        public double Ratio
        {
            get => ratio;
            set => ratio = value;
        }
        /// <summary>
        /// When set, VerifyCriteria keeps only items whose Provider.Name equals it, it becomes the
        /// header text, and the factories never reuse such a panel.
        /// </summary>
        [XmlSerializable]
        public string ProviderFilter { get; set; }
        protected double ratio = 0.6;
        private readonly VSplit vSplit;

        public FinancialNewsPanel()
        {
            InitializeComponent();
            SuspendLayout();

            // Runs in the constructor, before OnShow and the handlers that read
            // NewsPluginStorage.Instance.
            NewsPluginStorage.Init();

            // Replaces the designer's sort column, reversing the Date sort.
            listViewNews.SortColumn = "Date";
            listViewNews.SortReverse = true;

            linkLabelTitle.Text = labelDate.Text = labelSource.Text = string.Empty;

            // The split is built here rather than in the designer, and the designer's panels are
            // moved into it: list and search on Panel1, details on Panel2. Ratio is still the
            // field's initial value here; OnShow applies it again after any later assignment.
            vSplit = new VSplit
                     {
                         Dock = DockStyle.Fill,
                         Parent = this,
                         Ratio = Ratio
                     };

            vSplit.Panel2.Controls.Add(panelBottom);
            vSplit.Panel1.Controls.Add(panelTop);

            panelBottom.MinimumSize = new Size(300, 75);
            panelTop.MinimumSize = new Size(300, 150);

            panelBottom.Dock = DockStyle.Fill;
            panelTop.Dock = DockStyle.Fill;

            ResumeLayout();
        }

        public FinancialNewsPanel(string security, string symbol) : this()
        {
            Security = security;
            Symbol = symbol;
        }

        /// <summary>
        /// Named by the BusinessPanel attribute; returns null when the dialog is not confirmed with
        /// OK.
        /// </summary>
        public static BasePanel CreateNewView(BasePanel original)
        {
            var chooseSecurityForm = new ChooseNewsTypeDialog();
            if (chooseSecurityForm.ShowDialog() != DialogResult.OK)
            {
                return null;
            }
            return CreatePanel(chooseSecurityForm.SelectedContract);
        }

        /// <summary>
        /// With a contract, reuses a panel whose Security equals the contract's Description and
        /// which has no ProviderFilter, or creates one from Description and Symbol. With a null
        /// contract it does the same for the unfiltered panel with empty Security.
        /// </summary>
        private static FinancialNewsPanel CreatePanel(Api.Contracts.IContract contract)
        {
            return Optional(contract).Match(c => ViewManager.Manager.GetPanels<FinancialNewsPanel>()
                                                            .Find(panel => panel.Security == contract.Description && String.IsNullOrEmpty(panel.ProviderFilter))
                                                            .IfNone(() => new FinancialNewsPanel(contract.Description, contract.Symbol)),
                                            () => ViewManager.Manager.GetPanels<FinancialNewsPanel>()
                                                             .Find(panel => String.IsNullOrEmpty(panel.Security) && String.IsNullOrEmpty(panel.ProviderFilter))
                                                             .IfNone(() => new FinancialNewsPanel(String.Empty, String.Empty)));
        }

        /// <summary>
        /// If a matching unfiltered panel exists it is activated and null is returned, since
        /// ValueUnsafe yields null for None. Otherwise a new panel is built; when it is not on
        /// screen it is placed in a popped-up container, which is returned, else it is activated
        /// and null is returned.
        /// </summary>
        public static DockForm CreatePopup(string security, string symbol)
        {
            return ViewManager.Manager.GetPanels<FinancialNewsPanel>()
                              .Find(p => p.Security == security && String.IsNullOrEmpty(p.ProviderFilter))
                              .Match<Option<DockForm>>(existingPanel =>
                                     {
                                         ViewManager.Manager.Activate(existingPanel);
                                         return Option<DockForm>.None;
                                     },
                                     () =>
                                     {
                                         var panel = new FinancialNewsPanel(security, symbol);
                                         if (!ViewManager.IsOnScreen(panel))
                                         {
                                             return ViewManager.Manager.CreateContainer(panel).Popup(true);
                                         }
                                         ViewManager.Manager.Activate(panel);
                                         return Option<DockForm>.None;
                                     }).ValueUnsafe();
        }

        /// <summary>
        /// The handlers are attached before Subscribe, so items the store delivers after
        /// subscribing reach OnNewsReceived. OnOptionsChanged lays out the detail area before the
        /// header is set.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();

            NewsStore.Instance.NewsReceived += OnNewsReceived;
            NewsPluginStorage.Instance.Changed += OnOptionsChanged;
            NewsPluginStorage.Instance.DataFeedListChanged += OnDataFeedListChanged;
            UpdateDetailStyle();
            vSplit.Ratio = Ratio;
            vSplit.Parent = this;
            vSplit.Visible = true;

            ActiveControl = listViewNews;
            OnOptionsChanged(this, EventArgs.Empty);
            InitHeader();
            NewsStore.Instance.Subscribe(Security, Symbol);
        }

        /// <summary>
        /// Undoes OnShow with the same Security and Symbol, unsubscribing first, then saves the
        /// current split position into Ratio.
        /// </summary>
        protected override void OnHide()
        {
            NewsStore.Instance.Unsubscribe(Security, Symbol);
            NewsPluginStorage.Instance.DataFeedListChanged -= OnDataFeedListChanged;
            NewsStore.Instance.NewsReceived -= OnNewsReceived;
            NewsPluginStorage.Instance.Changed -= OnOptionsChanged;
            Ratio = vSplit.Ratio;

            base.OnHide();
        }

        private void OnNewsSelected(NewsItem newsItem)
        {
            // Clearing the selection (a click on the selected item, a right-click) leaves the shown item as it was.
            if (newsItem != null)
                ShowNews(newsItem);
            ActiveControl = listViewNews;
        }

        /// <summary>
        /// Example: no ProviderFilter, Security set and Symbol "A&amp;B" give "AB" plus the
        /// localized "News". A ProviderFilter overrides both.
        /// </summary>
        private void InitHeader()
        {
            HeaderText = string.IsNullOrEmpty(ProviderFilter)
                             ? string.IsNullOrEmpty(Security)
                                   ? "All News".Localize()
                                   : Symbol.Replace("&", String.Empty) + " " + "News".Localize()
                             : ProviderFilter;
        }
        /// <summary>
        /// The security test and VerifyCriteria run on the calling thread; only the list change is
        /// marshalled to the UI thread. Items already in the list are skipped by Contains, so a
        /// repeated delivery adds nothing.
        /// </summary>
        private void AddNewsItem(List<NewsItem> items)
        {
            List<NewsItem> filteredItems = new List<NewsItem>();
            foreach (var item in items)
            {
                bool process = false;
                // The two branches are exclusive: an empty Security accepts only items with a null
                // or empty Securities collection, a set one only items whose collection contains
                // it.
                if (String.IsNullOrEmpty(Security))
                {
                    if (item.Securities == null || item.Securities.Count == 0)
                    {
                        process = true;
                    }
                }
                if (!String.IsNullOrEmpty(Security))
                {
                    if (item.Securities != null)
                        if (item.Securities.Contains(Security))
                        {
                            process = true;
                        }
                }
                if (process && VerifyCriteria(item))
                {
                    filteredItems.Add(item);
                }
            }

            // NewsReceived may be raised off the UI thread, so the list is changed through Invoke
            // when needed.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    listViewNews.List.AddRange(filteredItems.Where(n => !listViewNews.List.Contains(n)).ToList());
                }));
            }
            else
            {
                listViewNews.List.AddRange(filteredItems.Where(n => !listViewNews.List.Contains(n)).ToList());
            }
        }

        /// <summary>
        /// Undated items (DateTime.MinValue) skip the age test. Example: with NumOfDays 7, an item
        /// dated 8 days ago has Days 8 and is rejected; one dated 7 days ago passes. The provider
        /// test follows the age test.
        /// </summary>
        bool VerifyCriteria(NewsItem item)
        {
            if (item.Date != DateTime.MinValue)
            {
                var diff = DateTime.Today - item.Date.Date;
                if (diff.Days > NewsPluginStorage.Instance.NumOfDays)
                {
                    return false;
                }
            }

            return String.IsNullOrEmpty(ProviderFilter) || item.Provider.Name == ProviderFilter;
        }

        private void OnNewsReceived(object sender, NewsEventArgs e)
        {
            AddNewsItem(e.Items);
        }

        /// <summary>
        /// Puts date and source on one row under the title with the source to the right of the
        /// date, then gives the browser the rest of the bottom panel. An empty list clears the
        /// details and writes "&lt;BR&gt;", either into the loaded document or as DocumentText; a
        /// non-empty list with no selection selects the first entry of List.
        /// </summary>
        private void OnOptionsChanged(object sender, EventArgs e)
        {
            listViewNews.RefreshList();
            UpdateDetailStyle();
            labelSource.Top = labelDate.Top = linkLabelTitle.Height;
            labelSource.Left = labelDate.Width + 5;
            webBrowser.Top = linkLabelTitle.Height + Math.Max(labelDate.Height, labelSource.Height);
            webBrowser.Height = panelBottom.Height - webBrowser.Top;

            if (listViewNews.List.Count == 0)
            {
                linkLabelTitle.Text = labelDate.Text = labelSource.Text = string.Empty;
                if (webBrowser.Document != null)
                {
                    webBrowser.Document.OpenNew(true);
                    webBrowser.Document.Write("<BR>");
                }
                else
                {
                    webBrowser.DocumentText = "<BR>";
                }
            }
            else
            {
                if (listViewNews.SelectedObject == null)
                {
                    listViewNews.SelectedObject = listViewNews.List [0];
                }
            }

            AdjustListSize();
        }

        /// <summary>
        /// Runs backwards so RemoveAt never shifts an index still to be visited: with 3 items,
        /// indices 2, 1, 0 are checked. The store is then walked again so newly qualifying items
        /// are added; AddNewsItem skips those already present.
        /// </summary>
        private void OnDataFeedListChanged(object sender, EventArgs e)
        {
            for (int i = listViewNews.List.Count; i >= 1; i--)
            {
                NewsItem item = listViewNews.List[i - 1];
                if (!VerifyCriteria(item))
                {
                    listViewNews.List.RemoveAt(i - 1);
                }
            }
            NewsStore.Instance.ForeachItem(AddNewsItem, Security);
            OnOptionsChanged(sender, e);
        }

        /// <summary>
        /// Row height follows the small image height, so a 1-pixel-wide ImageList sets it from the
        /// tallest configured list font. Example: 24 gives 24 + 6 = 30, 60 gives 60 + 15 + 3 = 78,
        /// 16 stays 16. The old list is disposed before being replaced.
        /// </summary>
        private void AdjustListSize()
        {
            var maxHeight = Math.Max(NewsPluginStorage.Instance.DateFont.Font.Height, NewsPluginStorage.Instance.DateFontRead.Font.Height);
            maxHeight = Math.Max(maxHeight, NewsPluginStorage.Instance.TitleFont.Font.Height);
            maxHeight = Math.Max(maxHeight, NewsPluginStorage.Instance.TitleFontRead.Font.Height);
            maxHeight = Math.Max(maxHeight, NewsPluginStorage.Instance.SourceFont.Font.Height);
            maxHeight = Math.Max(maxHeight, NewsPluginStorage.Instance.SourceFontRead.Font.Height);

            var height = maxHeight;
            if (maxHeight > 20)
            {
                height += maxHeight / 4;
            }
            if (maxHeight > 50)
            {
                height += 3;
            }

            listViewNews.SmallImageList?.Dispose();
            listViewNews.SmallImageList = null;
            var imgList = new ImageList
                           {
                               ImageSize = new Size(1, height)
                           };
            listViewNews.SmallImageList = imgList;
            // Columns are auto-sized only when there are rows to measure.
            if (listViewNews.List.Count > 0)
            {
                listViewNews.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            }
            listViewNews.Invalidate();
        }

        /// <summary>
        /// Applies the detail fonts and colours; OnShow and OnOptionsChanged call it before
        /// positioning the labels, whose sizes depend on these fonts.
        /// </summary>
        private void UpdateDetailStyle()
        {
            labelSource.Font = NewsPluginStorage.Instance.SourceFontDetail;
            labelDate.Font = NewsPluginStorage.Instance.DateFontDetail;
            linkLabelTitle.Font = NewsPluginStorage.Instance.TitleFontDetail;

            labelSource.ForeColor = NewsPluginStorage.Instance.SourceColorDetail.Color;
            labelDate.ForeColor = NewsPluginStorage.Instance.DateColorDetail.Color;
            linkLabelTitle.LinkColor = NewsPluginStorage.Instance.TitleColorDetail.Color;
        }

        /// <summary>
        /// The selection is marked read before the URL check, so activating an item without a URL
        /// still marks it read. Also reached from the title link, so it acts on the list selection
        /// rather than the title's Tag.
        /// </summary>
        private void listViewNews_ItemActivate(object sender, EventArgs e)
        {
            var item = SetReadedSelectedItem();
            if (string.IsNullOrEmpty(item?.Url))
            {
                return;
            }
            NewsBrowserPanel.CreateBrowser().AddNews(item);
        }

        private void actSettings_Click(object sender, EventArgs e)
        {
            var dlg = new NewsPluginOptionsDialog();
            dlg.ShowDialog();
        }

        /// <summary>
        /// An empty description is shown as "&lt;BR&gt;". The description goes into the browser as
        /// HTML, while title and source are HTML-decoded for plain labels. The date uses the
        /// configured format string, e.g. "yyyy-MM-dd" builds "{0:yyyy-MM-dd}", and an undated item
        /// shows no date. The source label is moved after the date text is set because its position
        /// depends on the date label's width.
        /// </summary>
        private void ShowNews(NewsItem newsItem)
        {
            string description = newsItem.Description;
            if (string.IsNullOrEmpty(description))
            {
                description = "<BR>";
            }
            if (webBrowser.Document != null)
            {
                webBrowser.Document.OpenNew(true);
                webBrowser.Document.Write(description);
            }
            else
            {
                webBrowser.DocumentText = description;
            }
            linkLabelTitle.Text = HttpUtility.HtmlDecode(newsItem.Title);
            linkLabelTitle.Tag = newsItem;
            string date = string.Empty;
            if (newsItem.Date != DateTime.MinValue)
            {
                date = string.Format("{0:" + NewsPluginStorage.Instance.DateTimeFormat + "}", newsItem.Date);
            }
            labelSource.Text = HttpUtility.HtmlDecode(newsItem.Source);
            labelDate.Text = date;
            ActiveControl = listViewNews;
            labelSource.Left = labelDate.Left + labelDate.Width + 5;
        }

        private void linkLabelTitle_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            listViewNews_ItemActivate(listViewNews, EventArgs.Empty);
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            TextSearch();
        }

        /// <summary>
        /// Enter searches only when there is text; the button is disabled by
        /// searchPattern_TextChanged in the same case.
        /// </summary>
        private void searchPattern_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (!string.IsNullOrEmpty(searchPattern.Text))
                {
                    TextSearch();
                }
            }
        }


        /// <summary>
        /// The item of the last successful search; the next search starts just after it.
        /// </summary>
        private ListViewItem _lastFoundItem;

        /// <summary>
        /// Case-insensitive match against title, raw description HTML and source; a row whose Tag
        /// is not a NewsItem never matches.
        /// </summary>
        private bool FindTextInItem(ListViewItem item, string pattern)
        {
            NewsItem newsItem = item.Tag as NewsItem;
            if (newsItem == null)
            {
                return false;
            }

            if (newsItem.Title != null && newsItem.Title.IndexOf(pattern, StringComparison.InvariantCultureIgnoreCase) != -1)
            {
                return true;
            }
            if (newsItem.Description != null && newsItem.Description.IndexOf(pattern, StringComparison.InvariantCultureIgnoreCase) != -1)
            {
                return true;
            }
            if (newsItem.Source != null)
            {
                if (newsItem.Source.IndexOf(pattern, StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The range is inclusive, and indices at or beyond Items.Count are skipped instead of
        /// throwing.
        /// </summary>
        public ListViewItem FindItem(int from, int to)
        {
            for (int i = from; i <= to; i++)
            {
                if (i < listViewNews.Items.Count)
                {
                    ListViewItem item = listViewNews.Items [i];
                    if (FindTextInItem(item, searchPattern.Text))
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A null TopItem means nothing is shown, so nothing is searched. Example: with 10 rows,
        /// last match 7 and matches at 2 and 7, rows 8 to 9 are searched first, then the search
        /// wraps to 0 to 9 and finds 2; when 7 is the only match, it is found again.
        /// </summary>
        private void TextSearch()
        {
            if (listViewNews.TopItem == null)
            {
                return;
            }
            ListViewItem topItem = null;
            if (_lastFoundItem != null)
            {
                topItem = FindItem(_lastFoundItem.Index + 1, listViewNews.Items.Count - 1);
            }
            if (topItem == null)
            {
                topItem = FindItem(0, listViewNews.Items.Count - 1);
            }
            if (topItem != null)
            {
                topItem.Selected = true;
                topItem.Focused = true;
                topItem.EnsureVisible();
                _lastFoundItem = topItem;
            }
        }

        private void searchPattern_TextChanged(object sender, EventArgs e)
        {
            btnFind.Enabled = !string.IsNullOrEmpty(searchPattern.Text);
        }

        private void actSetRead_Click(object sender, EventArgs e)
        {
            SetReadedSelectedItem();
        }

        /// <summary>
        /// Returns the first selected index, or null when none is selected; MultiSelect is off. The
        /// same index addresses the data List and the displayed Items, marking the item read in the
        /// store and restyling its row.
        /// </summary>
        private NewsItem SetReadedSelectedItem()
        {
            var sel = new ArrayList(listViewNews.SelectedIndices);
            if (sel.Count == 0)
            {
                return null;
            }
            var index = (int)sel[0];
            NewsItem newsItem = listViewNews.List[index];
            NewsStore.Instance.MarkAsRead(newsItem);
            NewsItemListView.SetFontsAndColors(listViewNews.Items[index], true);
            return newsItem;
        }

        /// <summary>
        /// Every listed item from the selected item's feed is set read and restyled. A panel with
        /// Symbol or Security sends exactly those items to the store. An unfiltered panel sends
        /// only the newest of them to MarkAsReadFeed; undated items never win the strict
        /// comparison, so if all are undated the store is not called.
        /// </summary>
        private void actSetReadFeed_Click(object sender, EventArgs e)
        {
            var newsItem = listViewNews.SelectedObject;
            if (newsItem == null)
            {
                return;
            }
            var selectedFeedId = newsItem.RssFeedID;
            var lastDate = DateTime.MinValue;
            newsItem = null;
            bool filtered = !String.IsNullOrEmpty(Symbol) || !String.IsNullOrEmpty(Security);
            var items = new List<NewsItem>();
            for (int i = 0; i < listViewNews.List.Count; i++)
            {
                var item = listViewNews.List[i];
                if (item.RssFeedID == selectedFeedId)
                {
                    item.Read = true;
                    if (filtered)
                    {
                        items.Add(item);
                    }
                    else
                    {
                        if (item.Date > lastDate)
                        {
                            lastDate = item.Date;
                            newsItem = item;
                        }
                    }
                    NewsItemListView.SetFontsAndColors(listViewNews.Items[i], true);
                }
            }
            if (filtered)
            {
                NewsStore.Instance.MarkAsRead(items);
            }
            else
            {
                if (newsItem != null)
                {
                    NewsStore.Instance.MarkAsReadFeed(newsItem);
                }
            }
        }

    }
}
