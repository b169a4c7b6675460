/*
 * Fetches chart-pattern and trade-idea results from a remote web service and shows them in a
 * docked panel. The panel has three tabs, each with a list view, and a detail area for the
 * selected result. SendRequest is the only path to the service. It checks the connection, the
 * attempt count and entitlement, skips request types already in flight, and answers from a shared
 * short-lived cache when it can. Otherwise it starts an async call. ProcessResponse clears the
 * in-flight mark and parses the reply on a pool thread through LoadFromXml. On success the
 * matching list is filled through UpdateList on the UI thread; on failure SendRequest runs again
 * without resetting the attempt counter. Selecting a row sets SelectedChartPatterns, and
 * UpdateSymbol then refreshes the image, header, labels and block bars.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Messaging.Notifications;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Autochartist;
using BRIRETO.Clients.WinForms.Views.Autochartist;
using BRIRETO.Clients.WinForms.Web_References.AutochartistService;
using BRIRETO.Collections.Lists;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.WinForms.ExtList.Views;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using Action = BRIRETO.WinForms.ActionList.Action;
using Global = BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.ActionList;

namespace BRIRETO.Clients.WinForms.Panels
{
    [BusinessPanel("AutoChartist", MultipleMode = MultipleMode.Single, CreateViewMethodName = "CreateNewView")]
    public class AutochartistPanel : BasePanel, IColumnSetupListViewContainer
    {
        /// <summary>
        /// SendRequest pre-increments _attempts and stops once it passes this value. After a reset,
        /// the first send and one retry go through; a third call with no reset only refreshes the
        /// list state.
        /// </summary>
        private const int MaxAttempts = 2;
        private const int DefaultMaxHits = 30;

        /// <summary>
        /// Counts SendRequest calls since the last reset, including calls answered from the cache.
        /// </summary>
        private int _attempts;
        private int _maxHits = DefaultMaxHits;
        /// <summary>
        /// Length of the disclosure text before the link text is appended. lblDisclosure_MouseMove
        /// uses it to tell whether the pointer is over the link.
        /// </summary>
        private readonly int _disclosureIndex;

        private ChartPatternResult _selectedChartPatterns;

        /// <summary>
        /// Request types with a service call still pending. It is used to skip duplicate sends and
        /// to keep the loading bar visible while any entry remains.
        /// </summary>
        private readonly SafeList<AutochartistRequestType> _updateOperations = new SafeList<AutochartistRequestType>();
        private AutochartistService _service;
        private PatternsParameters _parameters;

        /// <summary>
        /// Static, so every panel instance shares the same responses, stored with a five-second
        /// timeout. The MaxHits setter clears it because cached replies were fetched with the old
        /// hit count.
        /// </summary>
        private static readonly TimeoutCache<AutochartistRequestType, AutochartistResponse> Cache =
            new TimeoutCache<AutochartistRequestType, AutochartistResponse>(TimeSpan.FromSeconds(5));

        internal delegate void ServiceRequestAction(AutochartistRequestType requestType, AutochartistService service);

        /// <summary>
        /// Uses DefaultMaxHits (30), while the other constructor's optional argument defaults to
        /// 10.
        /// </summary>
        public AutochartistPanel()
            : this(AutochartistRequestType.CompletedPatterns, DefaultMaxHits)
        {
        }

        public AutochartistPanel(AutochartistRequestType patternsType, int maxHits = 10)
        {
            // Must run first: every following step reads or writes designer controls, and the
            // MaxHits clamp needs nudMaxHits' limits.
            InitializeComponent();
            // Clamped to the spin box range of 10 to 1000, so 5 becomes 10 and 2000 becomes 1000.
            // If the value equals the current 30, nothing happens.
            MaxHits = maxHits;
            // Selects the matching tab and sends a request. If the tab actually changes,
            // SelectedIndexChanged also sends one; the in-flight check stops a second call for the
            // same type.
            SelectedPatternsType = patternsType;

            lblDisclosure.DetectUrls = true;
            // Records the index before appending, so the link occupies the characters from this
            // index to the end of the text.
            _disclosureIndex = lblDisclosure.TextLength;
            lblDisclosure.AppendTextAsLink("Full Disclosure");

            // Each bar gets as many blocks as the maximum allowed value of the matching result
            // field, or 1 if none is declared. pbUniformity keeps its designer count.
            pbQuality.BlocksCount = GetMaximumConstraint("Quality");
            pbInitialTrend.BlocksCount = GetMaximumConstraint("InitialTrend");
            pbClarity.BlocksCount = GetMaximumConstraint("Clarity");
            pbBreakout.BlocksCount = GetMaximumConstraint("Breakout");

            // With no selection yet, this blanks the detail area and cancels any image load.
            UpdateSymbol();

            lblMaxHits.Visible = nudMaxHits.Visible = btnUpdate.Visible = true;
        }

        #region Properties

        /// <summary>
        /// Looks up the notification channel names and client properties on each read. It is true
        /// when either of two named channels is present or the property key is defined. SendRequest
        /// checks this before every send.
        /// </summary>
        public static bool IsProPlusUser
        {
            get
            {
                var p = Global.Global.Client.Messaging.Notifications.Channels.Get().Select(c => c.Name).ToList();
                return p.Contains("Pro Plus") || p.Contains("Premier") || Global.Global.Client.Properties.IsDefined("Autochartist");
            }
        }

        /// <summary>
        /// Read from the list view on the visible tab, so the value always follows the selected
        /// tab.
        /// </summary>
        [XmlSerializable]
        [DefaultValue(AutochartistRequestType.CompletedPatterns)]
        public AutochartistRequestType SelectedPatternsType
        {
            get
            {
                return ((IPatternsTypeDependent)ListView).PatternsType;
            }
            set
            {
                TabPage tabPage = tpCompleted;

                // Any type other than the emerging and trade-idea types maps to the completed tab.
                switch (value)
                {
                    case AutochartistRequestType.EmergingPatterns:
                        tabPage = tpEmerging;
                        break;
                    case AutochartistRequestType.TradeIdeas:
                        tabPage = tpTradeIdeas;
                        break;
                }

                TabControl.SelectTab(tabPage);
                // Also runs during construction, so the panel asks for data as soon as it is
                // built.
                SendRequest(resetAttempts: true);
            }
        }

        [XmlSerializable]
        [DefaultValue(DefaultMaxHits)]
        public int MaxHits
        {
            get { return _maxHits; }
            set
            {
                // Compares the raw value before clamping. With 10 stored, setting 5 still clears
                // the cache, although the clamp leaves 10 in place.
                if (_maxHits != value)
                {
                    _maxHits = (int)Math.Min(Math.Max(nudMaxHits.Minimum, value), nudMaxHits.Maximum);
                    // Does not send a new request; the Return key in the spin box or the Update
                    // action does that.
                    Cache.Clear();
                }
            }
        }

        [XmlSerializable]
        public int SplitterDistance
        {
            get { return splitContainer.SplitterDistance; }
            set { splitContainer.SplitterDistance = value; }
        }

        [XmlIgnore]
        public ChartPatternResult SelectedChartPatterns
        {
            get
            {
                return _selectedChartPatterns;
            }
            set
            {
                // A result equal by PartialCompareTo leaves the old object in place and skips the
                // image reload and detail refresh.
                if (_selectedChartPatterns == null || _selectedChartPatterns.PartialCompareTo(value) != 0)
                {
                    _selectedChartPatterns = value;
                    UpdateSymbol();
                }
            }
        }

        [XmlIgnore]
        public IColumnSetupSupport ListView
        {
            get
            {
                // Returns the first control on the selected tab that supports column setup; if the
                // tab holds none, the completed list is the fallback.
                foreach (object tabControl in TabControl.SelectedTab.Controls)
                {
                    var nestedControl = tabControl as IColumnSetupSupport;

                    if (nestedControl != null)
                    {
                        return nestedControl;
                    }
                }

                return lvCompletedChartPatterns;
            }
        }

        private Api.ITalriTia Client
        {
            get
            {
                return Global.Global.Client;
            }
        }

        #endregion

        #region Create View

        /// <summary>
        /// Named in the BusinessPanel attribute as the view factory. It reuses the first open panel
        /// of this type and creates one only when there is none.
        /// </summary>
        public static BasePanel CreateNewView(BasePanel original)
        {
            var currentPanel = ViewManager.Manager.GetPanels<AutochartistPanel>().HeadOrNone();
            return currentPanel.IfNone(() => new AutochartistPanel());
        }

        public static DockForm CreatePopup(AutochartistRequestType patternsType = AutochartistRequestType.CompletedPatterns, int maxHits = 10)
        {
            // If a panel already shows the requested type, that panel is activated. None then
            // turns into null through ValueUnsafe, so callers get null instead of a new popup.
            return ViewManager.Manager.GetPanels<AutochartistPanel>().Find(panel => patternsType == panel.SelectedPatternsType).Match<Option<DockForm>>(
                existingPanel =>
                {
                    ViewManager.Manager.Activate(existingPanel, false);
                    return Option<DockForm>.None;
                },
                () =>
                {
                    var panel = new AutochartistPanel(patternsType, maxHits);

                    // A new panel that the view manager already reports as on screen is activated
                    // rather than wrapped in a popup container.
                    if (ViewManager.IsOnScreen(panel))
                    {
                        ViewManager.Manager.Activate(panel, false);
                        return Option<DockForm>.None;
                    }

                    return ViewManager.Manager.CreateContainer(panel).Popup(true);
                }).ValueUnsafe();
        }

        #endregion

        #region Send Request / Process Response / Get ChartPatternResult From Object

        /// <summary>
        /// Single entry for loading data. Pass resetAttempts false only from the retry path, so
        /// that retries stay bounded by MaxAttempts.
        /// </summary>
        private void SendRequest(AutochartistRequestType? requestType = null, bool resetAttempts = true)
        {
            if (resetAttempts)
            {
                _attempts = 0;
            }

            // The connection check comes before the increment, so a disconnected call uses no
            // attempt. Each refusal calls UpdateList with no loader, which only updates the busy
            // state.
            if (!Client.Connection.Aggregate.IsConnected || ++_attempts > MaxAttempts || !IsProPlusUser)
            {
                UpdateList();
                return;
            }

            // With no explicit type, the visible tab's type is requested.
            var patternsType = requestType ?? SelectedPatternsType;

            if (_updateOperations.Contains(patternsType))
            {
                return;
            }

            _updateOperations.Add(patternsType);

            // A cache hit builds completed-event arguments carrying the cached reply and the type
            // as user state. ProcessResponse then handles it like a network reply and removes the
            // in-flight mark.
            var cachedResponse = Cache.Get(patternsType);

            if (cachedResponse != null)
            {
                ProcessResponse(null, new GetAutochartistResponseCompletedEventArgs(new object[] { cachedResponse }, null, false, patternsType));
                return;
            }

            var currentType = ((IPatternsTypeDependent)ListView).PatternsType;

            // Moves the loading bar onto the visible list when that list's type is in flight. The
            // cast gives null if the control is not a standard list view.
            if (_updateOperations.Contains(currentType))
            {
                pbPatternsLoadProgress.Parent = ListView as System.Windows.Forms.ListView;
            }

            pbPatternsLoadProgress.Visible = true;

            // The service client and parameter object are created once and reused. The completion
            // handler is attached only here, so it is never subscribed twice.
            if (_service == null)
            {
                _parameters = new PatternsParameters();
                _service = new AutochartistService();
                _service.GetAutochartistResponseCompleted += ProcessResponse;
            }

            // The configured URL replaces the service's own URL only when one is set.
            if (!string.IsNullOrEmpty(UIGlobal.AutochartistServiceUrl))
            {
                _service.Url = UIGlobal.AutochartistServiceUrl;
            }

            _parameters.MaxHits = MaxHits;
            _parameters.MaxHitsSpecified = true;

            // The type passed as user state comes back as e.UserState, which is how
            // ProcessResponse knows which list and cache slot the reply belongs to.
            _service.GetAutochartistResponseAsync(
                new AutochartistRequest()
                {
                    UserName = Global.Global.LoggedUserName,
                    Password = Global.Global.LoggedUserPassword,
                    RequestType = patternsType,
                    Parameters = _parameters
                }, patternsType);
        }

        private void ProcessResponse(object sender, GetAutochartistResponseCompletedEventArgs e)
        {
            // A reply can arrive after the panel is closed; touching its controls then would fail.
            if (IsDisposed)
            {
                return;
            }

            // Null when the user state is not a request type; LoadFromXml then works out the
            // content type from the XML itself.
            AutochartistRequestType? requestType = e.UserState as AutochartistRequestType?;

            if (requestType.HasValue)
            {
                _updateOperations.Remove(requestType.Value);
            }

            if (!e.Cancelled)
            {
                // Parsing runs off the UI thread. Result is read only when Error is null, because
                // reading it after a failure throws. A failed call therefore arrives as a null
                // reply and counts as a failed load.
                ThreadPool.QueueUserWorkItem(response =>
                {
                    if (!LoadFromXml(requestType, (AutochartistResponse)response))
                    {
                        // Back on the UI thread, this retries the same type without resetting the
                        // counter, so failures stop after MaxAttempts sends.
                        BeginInvoke(new MethodInvoker(() => SendRequest(requestType, false)));
                    }
                }, e.Error == null ? e.Result : null);
            }
            else
            {
                // A cancelled call is not retried; only the busy state is refreshed.
                UpdateList();
            }
        }

        /// <summary>
        /// Returns true only when the reply is Done and parses into at least one item. False makes
        /// the caller retry.
        /// </summary>
        private bool LoadFromXml(AutochartistRequestType? requestType, AutochartistResponse response)
        {
            if (response != null && response.Status == AutochartistRequestStatus.Done)
            {
                string xml = response.Response;

                try
                {
                    var type = ResponseContentType.Unknown;

                    // A known request type fixes the expected content. A null type falls back to
                    // inspecting the XML.
                    if (requestType.HasValue)
                    {
                        switch (requestType.Value)
                        {
                            case AutochartistRequestType.CompletedPatterns:
                            case AutochartistRequestType.EmergingPatterns:
                                type = ResponseContentType.ChartPatternResult;
                                break;
                            case AutochartistRequestType.TradeIdeas:
                                type = ResponseContentType.TradeIdeasResult;
                                break;
                        }
                    }
                    else
                    {
                        type = Autochartist.GetContentType(xml);
                    }

                    if (type == ResponseContentType.ChartPatternResult)
                    {
                        ChartPatterns cp = Autochartist<ChartPatterns>.GetResult(xml);
                        if (cp != null && cp.Count > 0)
                        {
                            // The target list comes from the first item's Completed flag, not from
                            // the request type. A value of 1 fills the completed list and any
                            // other value fills the emerging list.
                            ChartPatternsListView list = cp[0].Completed == 1 ? lvCompletedChartPatterns : lvEmergingChartPatterns;
                            UpdateList(() => list.LoadItems(cp));

                            return true;
                        }
                    }
                    else if (type == ResponseContentType.TradeIdeasResult)
                    {
                        TradeIdeas ti = Autochartist<TradeIdeas>.GetResult(xml);
                        if (ti != null && ti.Count > 0)
                        {
                            UpdateList(() => lvTradeIdeas.LoadItems(ti));

                            return true;
                        }
                    }

                    // Clearing the type keeps the finally block from caching a reply that was
                    // empty or of an unknown kind.
                    requestType = null;
                }
                catch (Exception ex)
                {
                    requestType = null;
                    System.Diagnostics.Trace.TraceError(ex.ToString());
                }
                finally
                {
                    // Also runs after return true, so successful replies are cached. A reply that
                    // was itself served from the cache is not stored again.
                    if (requestType != null && !string.IsNullOrEmpty(xml) && !Cache.Contains(requestType.Value))
                    {
                        Cache.Put(requestType.Value, response);
                    }
                }
            }

            // Reached for null or unfinished replies and for empty or failed parses.
            UpdateList();

            return false;
        }

        /// <summary>
        /// Reads the ValueConstraints attribute from the public field of that name on
        /// ChartPatternResult. Returns 1 when the field or the attribute is missing.
        /// </summary>
        internal static int GetMaximumConstraint(string valueName)
        {
            var fi = typeof(ChartPatternResult).GetField(valueName);

            if (fi != null)
            {
                var valueConstraints = System.Attribute.GetCustomAttribute(fi, typeof(ValueConstraintsAttribute)) as ValueConstraintsAttribute;

                if (valueConstraints != null)
                {
                    return valueConstraints.MaxValue;
                }
            }

            return 1;
        }

        #endregion

        #region Hooked Events

        protected override void OnShow()
        {
            base.OnShow();
            // Setting Value raises ValueChanged, which writes the same number back to MaxHits, so
            // the cache is not cleared.
            nudMaxHits.Value = MaxHits;
            // These subscriptions are undone in OnHide; keep the two lists matching so a hidden
            // panel gets no events.
            actionList.Update += actionList_Update;
            Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
            UpdateHeader();
            SendRequest(resetAttempts: true);
        }

        protected override void OnHide()
        {
            actionList.Update -= actionList_Update;
            Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
            base.OnHide();
        }

        private void TalriTia_OnLoginCompleted(Api.ITalriTia client, LoginCompleteEventArgs e)
        {
            // A fresh login gets a new attempt budget.
            SendRequest(resetAttempts: true);
        }

        private void UpdateHeader()
        {
            if (SelectedChartPatterns == null)
            {
                HeaderText = Resources.Localize("AutoChartist");
                lblSymbol.Text = string.Empty;
            }
            else
            {
                // A result with symbol EURUSD and interval 15 gives "EURUSD - 15 Min" in the label
                // and "AutoChartist - EURUSD - 15 Min" in the header.
                string symbolText = string.Format("{0} - {1} Min", SelectedChartPatterns.Symbol, SelectedChartPatterns.Interval);
                HeaderText = string.Format("AutoChartist - {0}", symbolText);
                lblSymbol.Text = symbolText;
            }
        }

        private void TabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Takes the selection from the newly visible list first, then requests data for that
            // tab's type.
            SelectedChartPatterns = GetChartPatternResult(((IAutochartistListView)ListView).SelectedObject);
            SendRequest(resetAttempts: true);
        }

        private void lv_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedChartPatterns = GetChartPatternResult(((IAutochartistListView)sender).SelectedObject);
        }

        /// <summary>
        /// Trade ideas wrap a chart pattern result, so both list kinds feed the same detail area.
        /// Any other object, or null, gives null.
        /// </summary>
        internal static ChartPatternResult GetChartPatternResult(object obj)
        {
            if (obj != null)
            {
                var cpr = obj as ChartPatternResult;
                if (cpr != null)
                {
                    return cpr;
                }
                var tir = obj as TradeIdeasResult;
                if (tir != null)
                {
                    return tir.ChartPatternResultDetails;
                }
            }

            return null;
        }

        /// <summary>
        /// May be called from the parsing thread. In that case it re-posts itself to the UI thread,
        /// so the loader and control updates always run there.
        /// </summary>
        private void UpdateList(MethodInvoker updateListView = null)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => UpdateList(updateListView)));
                return;
            }

            if (updateListView != null)
            {
                updateListView();

                // Refreshes the details after the list reloads, so they match the current
                // selection.
                UpdateSymbol();
            }

            // actionList_Update enables the refresh controls only while Tag is null.
            TabControl.Tag = null;
            // The bar stays visible while any other type is still loading.
            pbPatternsLoadProgress.Visible = _updateOperations.Count > 0;
        }

        private void UpdateSymbol()
        {
            if (SelectedChartPatterns == null)
            {
                // Cancels a pending image download so that a late result cannot repaint a cleared
                // panel.
                zpbPatternImage.CancelAsync();
                pbImageLoadProgress.Visible = false;
                lblSymbol.Text = string.Empty;
                lblTrendChangeValue.Text = string.Empty;
                lblForecastFromValue.Text = 0.0.ToString(CultureInfo.CurrentCulture);
                lblForecastToValue.Text = 0.0.ToString(CultureInfo.CurrentCulture);
                pbUniformity.Value = 0;
                pbQuality.Value = 0;
                pbInitialTrend.Value = 0;
                pbClarity.Value = 0;
                pbBreakout.Value = 0;
                zpbPatternImage.Image = null;
            }
            else
            {
                if (!string.IsNullOrEmpty(SelectedChartPatterns.PatternImageUrl))
                {
                    // Marquee style is shown until the first progress report switches the bar to a
                    // percentage.
                    pbImageLoadProgress.Visible = true;
                    pbImageLoadProgress.Style = ProgressBarStyle.Marquee;
                    zpbPatternImage.LoadAsync(SelectedChartPatterns.PatternImageUrl);
                }

                UpdateHeader();
                lblTrendChangeValue.Text = SelectedChartPatterns.Trend;
                lblForecastFromValue.Text = SelectedChartPatterns.PredictionPriceFrom.ToString(CultureInfo.CurrentCulture);
                lblForecastToValue.Text = SelectedChartPatterns.PredictionPriceTo.ToString(CultureInfo.CurrentCulture);
                pbUniformity.Value = SelectedChartPatterns.Uniformity;
                pbQuality.Value = SelectedChartPatterns.Quality;
                pbInitialTrend.Value = SelectedChartPatterns.InitialTrend;
                pbClarity.Value = SelectedChartPatterns.Clarity;
                pbBreakout.Value = SelectedChartPatterns.Breakout;
            }
        }

        private void zpbPatternImage_LoadProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The bar hides once the download reaches 100 percent.
            pbImageLoadProgress.Visible = e.ProgressPercentage < 100;
            pbImageLoadProgress.Style = ProgressBarStyle.Continuous;
            pbImageLoadProgress.Value = e.ProgressPercentage;
        }

        private void zpbPatternImage_LoadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            pbImageLoadProgress.Visible = false;

            // If the selection was cleared during the download, the image that just arrived is
            // dropped.
            if (SelectedChartPatterns == null)
            {
                zpbPatternImage.Image = null;
            }
        }

        private void lblDisclosure_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            MessageDialog.Alert(FindForm(), Resources.Localize(global::BRIRETO.Clients.WinForms.Properties.Resources.FullDisclosure), Text, false);
        }

        private void lblDisclosure_MouseMove(object sender, MouseEventArgs e)
        {
            int pos = lblDisclosure.GetCharIndexFromPosition(e.Location);
            // Shows the tooltip only for positions after _disclosureIndex and before the end of
            // the text. The tooltip is set only when none is set yet, to avoid resetting its timer
            // on every move.
            if (pos > _disclosureIndex && pos < lblDisclosure.TextLength)
            {
                if (string.IsNullOrEmpty(toolTip.GetToolTip(lblDisclosure)))
                {
                    toolTip.SetToolTip(lblDisclosure, Resources.Localize(global::BRIRETO.Clients.WinForms.Properties.Resources.FullDisclosure));
                }
            }
            else
            {
                toolTip.RemoveAll();
            }
        }

        private void nudMaxHits_ValueChanged(object sender, EventArgs e)
        {
            // Only stores the value, which clears the cache; no request is sent from here.
            MaxHits = (int)nudMaxHits.Value;
        }

        private void nudMaxHits_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Marks the key handled and suppresses the key press, so the control does nothing
                // further with Return.
                e.Handled = e.SuppressKeyPress = true;
                MaxHits = (int)nudMaxHits.Value;
                SendRequest(resetAttempts: true);
            }
        }

        #endregion

        #region Actions

        private void actionList_Update(object sender, EventArgs e)
        {
            // Refresh controls are enabled only when connected and not busy. New order also needs
            // a selection, but its action stays hidden.
            bool enabled = TabControl.Tag == null && Client.Connection.Aggregate.IsConnected;
            actUpdate.Enabled = btnUpdate.Enabled = nudMaxHits.Enabled = enabled;
            actNewOrder.Enabled = enabled && SelectedChartPatterns != null;
            actNewOrder.Visible = false;
        }

        private void actColumnSetup_Click(object sender, EventArgs e)
        {
            QuickViewPanel<Views.Autochartist.ChartPatternsListView>.ColumnSetup(this);
        }

        private void actUpdate_Click(object sender, EventArgs e)
        {
            SendRequest(resetAttempts: true);
        }

        private void actNewOrder_Click(object sender, EventArgs e)
        {
            if (SelectedChartPatterns != null)
            {
                // Resolves the symbol to a contract and uses a callback for the result. A null
                // contract shows an alert instead of opening an order.
                Hub.Lookup.ResolveContract(SelectedChartPatterns.Symbol, null, contract =>
                {
                    if (contract == null)
                    {
                        MessageDialog.AlertLocalized(FindForm(), "Contract not found.");
                        return;
                    }

                    Panels.OrderTicket.OrderEntry.PopulateOrder(contract);
                });
            }
        }

        #endregion

        #region State Saving

        public override void ReadState(System.Xml.XmlElement state)
        {
            base.ReadState(state);
            // All three lists read and write their column states with the same null key; keep this
            // order and WriteState's order in step.
            lvCompletedChartPatterns.ReadColumnStates(state, null);
            lvEmergingChartPatterns.ReadColumnStates(state, null);
            lvTradeIdeas.ReadColumnStates(state, null);
        }

        public override void WriteState(System.Xml.XmlWriter state)
        {
            base.WriteState(state);
            lvCompletedChartPatterns.WriteColumnState(state, null);
            lvEmergingChartPatterns.WriteColumnState(state, null);
            lvTradeIdeas.WriteColumnState(state, null);
        }

        #endregion

        #region Destructors

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns the context menu and tooltip.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.TabControl TabControl;
        private System.Windows.Forms.TabPage tpCompleted;
        private System.Windows.Forms.TabPage tpEmerging;
        private System.Windows.Forms.TabPage tpTradeIdeas;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Label lblTrendChange;
        private System.Windows.Forms.Label lblQuality;
        private System.Windows.Forms.Label lblInitialTrend;
        private System.Windows.Forms.Label lbUniformity;
        private System.Windows.Forms.Label lblClarity;
        private System.Windows.Forms.Label lblBreakout;
        private System.Windows.Forms.Label lblForecastFrom;
        private System.Windows.Forms.Label lblForecastTo;
        private System.Windows.Forms.Label lblTrendChangeValue;
        private System.Windows.Forms.Label lblForecastFromValue;
        private System.Windows.Forms.Label lblForecastToValue;
        private System.Windows.Forms.Panel pnlSymbol;
        private System.Windows.Forms.Button btnNewOrder;
        private System.Windows.Forms.Label lblSymbol;
        private BRIRETO.WinForms.ScrollableRichTextBox lblDisclosure;
        private BRIRETO.Clients.WinForms.Views.Autochartist.ChartPatternsListView lvCompletedChartPatterns;
        private BRIRETO.Clients.WinForms.Views.Autochartist.ChartPatternsListView lvEmergingChartPatterns;
        private BRIRETO.Clients.WinForms.Views.Autochartist.TradeIdeasListView lvTradeIdeas;
        private System.Windows.Forms.ProgressBar pbImageLoadProgress;
        private BRIRETO.Clients.WinForms.Controls.BlockProgressBar pbQuality;
        private BRIRETO.Clients.WinForms.Controls.BlockProgressBar pbInitialTrend;
        private BRIRETO.Clients.WinForms.Controls.BlockProgressBar pbClarity;
        private BRIRETO.Clients.WinForms.Controls.BlockProgressBar pbBreakout;
        private BRIRETO.Clients.WinForms.Controls.BlockProgressBar pbUniformity;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.GroupBox gbTopLine;
        private System.Windows.Forms.GroupBox gbBottomLine;
        /// <summary>
        /// Starts as a child of the completed tab; SendRequest moves it onto whichever list is
        /// loading.
        /// </summary>
        private System.Windows.Forms.ProgressBar pbPatternsLoadProgress;
        private BRIRETO.WinForms.ActionList.ActionGroup groupGeneral;
        private BRIRETO.WinForms.ActionList.Action actColumnSetup;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem columnSetupToolStripMenuItem;
        private System.Windows.Forms.Label lblMaxHits;
        private System.Windows.Forms.NumericUpDown nudMaxHits;
        private BRIRETO.WinForms.ActionList.Action actUpdate;
        private System.Windows.Forms.Button btnUpdate;
        private BRIRETO.WinForms.ActionList.Action actNewOrder;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem updateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newOrderToolStripMenuItem;
        private BRIRETO.WinForms.Controls.ZoomPictureBox zpbPatternImage;

        /// <summary>
        /// Sets the spin box range to 10 through 1000 with 10 as its start value. OnShow later
        /// overwrites that value with MaxHits.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutochartistPanel));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.lblMaxHits = new System.Windows.Forms.Label();
            this.nudMaxHits = new System.Windows.Forms.NumericUpDown();
            this.TabControl = new System.Windows.Forms.TabControl();
            this.tpCompleted = new System.Windows.Forms.TabPage();
            this.pbPatternsLoadProgress = new System.Windows.Forms.ProgressBar();
            this.lvCompletedChartPatterns = new BRIRETO.Clients.WinForms.Views.Autochartist.ChartPatternsListView();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newOrderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.columnSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tpEmerging = new System.Windows.Forms.TabPage();
            this.lvEmergingChartPatterns = new BRIRETO.Clients.WinForms.Views.Autochartist.ChartPatternsListView();
            this.tpTradeIdeas = new System.Windows.Forms.TabPage();
            this.lvTradeIdeas = new BRIRETO.Clients.WinForms.Views.Autochartist.TradeIdeasListView();
            this.pbImageLoadProgress = new System.Windows.Forms.ProgressBar();
            this.zpbPatternImage = new BRIRETO.WinForms.Controls.ZoomPictureBox();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.gbBottomLine = new System.Windows.Forms.GroupBox();
            this.lblTrendChange = new System.Windows.Forms.Label();
            this.lblQuality = new System.Windows.Forms.Label();
            this.gbTopLine = new System.Windows.Forms.GroupBox();
            this.lblInitialTrend = new System.Windows.Forms.Label();
            this.lbUniformity = new System.Windows.Forms.Label();
            this.lblClarity = new System.Windows.Forms.Label();
            this.lblBreakout = new System.Windows.Forms.Label();
            this.lblForecastFrom = new System.Windows.Forms.Label();
            this.lblForecastTo = new System.Windows.Forms.Label();
            this.lblTrendChangeValue = new System.Windows.Forms.Label();
            this.lblForecastFromValue = new System.Windows.Forms.Label();
            this.lblForecastToValue = new System.Windows.Forms.Label();
            this.pbQuality = new BRIRETO.Clients.WinForms.Controls.BlockProgressBar();
            this.pbInitialTrend = new BRIRETO.Clients.WinForms.Controls.BlockProgressBar();
            this.pbClarity = new BRIRETO.Clients.WinForms.Controls.BlockProgressBar();
            this.pbBreakout = new BRIRETO.Clients.WinForms.Controls.BlockProgressBar();
            this.pbUniformity = new BRIRETO.Clients.WinForms.Controls.BlockProgressBar();
            this.pnlSymbol = new System.Windows.Forms.Panel();
            this.btnNewOrder = new System.Windows.Forms.Button();
            this.lblSymbol = new System.Windows.Forms.Label();
            this.lblDisclosure = new BRIRETO.WinForms.ScrollableRichTextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupGeneral = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actColumnSetup = new BRIRETO.WinForms.ActionList.Action();
            this.actUpdate = new BRIRETO.WinForms.ActionList.Action();
            this.actNewOrder = new BRIRETO.WinForms.ActionList.Action();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxHits)).BeginInit();
            this.TabControl.SuspendLayout();
            this.tpCompleted.SuspendLayout();
            this.contextMenu.SuspendLayout();
            this.tpEmerging.SuspendLayout();
            this.tpTradeIdeas.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.pnlSymbol.SuspendLayout();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupGeneral);
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.btnUpdate);
            this.splitContainer.Panel1.Controls.Add(this.lblMaxHits);
            this.splitContainer.Panel1.Controls.Add(this.nudMaxHits);
            this.splitContainer.Panel1.Controls.Add(this.TabControl);
            resources.ApplyResources(this.splitContainer.Panel1, "splitContainer.Panel1");
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.BackColor = System.Drawing.Color.White;
            this.splitContainer.Panel2.Controls.Add(this.pbImageLoadProgress);
            this.splitContainer.Panel2.Controls.Add(this.zpbPatternImage);
            this.splitContainer.Panel2.Controls.Add(this.tableLayoutPanel);
            this.splitContainer.Panel2.Controls.Add(this.pnlSymbol);
            this.splitContainer.Panel2.Controls.Add(this.lblDisclosure);
            // 
            // btnUpdate
            // 
            resources.ApplyResources(this.btnUpdate, "btnUpdate");
            this.btnUpdate.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Refresh;
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.actUpdate_Click);
            // 
            // lblMaxHits
            // 
            resources.ApplyResources(this.lblMaxHits, "lblMaxHits");
            this.lblMaxHits.Name = "lblMaxHits";
            // 
            // nudMaxHits
            // 
            resources.ApplyResources(this.nudMaxHits, "nudMaxHits");
            this.nudMaxHits.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudMaxHits.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudMaxHits.Name = "nudMaxHits";
            this.nudMaxHits.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudMaxHits.ValueChanged += new System.EventHandler(this.nudMaxHits_ValueChanged);
            this.nudMaxHits.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nudMaxHits_KeyDown);
            // 
            // TabControl
            // 
            this.TabControl.Controls.Add(this.tpCompleted);
            this.TabControl.Controls.Add(this.tpEmerging);
            this.TabControl.Controls.Add(this.tpTradeIdeas);
            resources.ApplyResources(this.TabControl, "TabControl");
            this.TabControl.Multiline = true;
            this.TabControl.Name = "TabControl";
            this.TabControl.SelectedIndex = 0;
            this.TabControl.SelectedIndexChanged += new System.EventHandler(this.TabControl_SelectedIndexChanged);
            // 
            // tpCompleted
            // 
            this.tpCompleted.Controls.Add(this.pbPatternsLoadProgress);
            this.tpCompleted.Controls.Add(this.lvCompletedChartPatterns);
            resources.ApplyResources(this.tpCompleted, "tpCompleted");
            this.tpCompleted.Name = "tpCompleted";
            this.tpCompleted.UseVisualStyleBackColor = true;
            // 
            // pbPatternsLoadProgress
            // 
            resources.ApplyResources(this.pbPatternsLoadProgress, "pbPatternsLoadProgress");
            this.pbPatternsLoadProgress.MarqueeAnimationSpeed = 25;
            this.pbPatternsLoadProgress.Name = "pbPatternsLoadProgress";
            this.pbPatternsLoadProgress.Step = 1;
            this.pbPatternsLoadProgress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // lvCompletedChartPatterns
            // 
            this.lvCompletedChartPatterns.AllowColumnReorder = true;
            this.lvCompletedChartPatterns.ContextMenuStrip = this.contextMenu;
            this.lvCompletedChartPatterns.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
            resources.ApplyResources(this.lvCompletedChartPatterns, "lvCompletedChartPatterns");
            this.lvCompletedChartPatterns.FullRowSelect = true;
            this.lvCompletedChartPatterns.HideSelection = false;
            this.lvCompletedChartPatterns.Name = "lvCompletedChartPatterns";
            this.lvCompletedChartPatterns.OwnerDraw = true;
            this.lvCompletedChartPatterns.PatternsType = BRIRETO.Clients.WinForms.Web_References.AutochartistService.AutochartistRequestType.CompletedPatterns;
            this.lvCompletedChartPatterns.SelectedObject = null;
            this.lvCompletedChartPatterns.ShowItemToolTips = true;
            this.lvCompletedChartPatterns.SortColumn = "ChartPatternResult";
            this.lvCompletedChartPatterns.SortReverse = true;
            this.lvCompletedChartPatterns.UseCompatibleStateImageBehavior = false;
            this.lvCompletedChartPatterns.View = System.Windows.Forms.View.Details;
            this.lvCompletedChartPatterns.VirtualMode = true;
            this.lvCompletedChartPatterns.SelectedIndexChanged += new System.EventHandler(this.lv_SelectedIndexChanged);
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newOrderToolStripMenuItem,
            this.updateToolStripMenuItem,
            this.toolStripSeparator1,
            this.columnSetupToolStripMenuItem});
            this.contextMenu.Name = "contextMenu";
            resources.ApplyResources(this.contextMenu, "contextMenu");
            // 
            // newOrderToolStripMenuItem
            // 
            this.actionList.SetAction(this.newOrderToolStripMenuItem, "actNewOrder");
            this.newOrderToolStripMenuItem.Name = "newOrderToolStripMenuItem";
            resources.ApplyResources(this.newOrderToolStripMenuItem, "newOrderToolStripMenuItem");
            // 
            // updateToolStripMenuItem
            // 
            this.actionList.SetAction(this.updateToolStripMenuItem, "actUpdate");
            resources.ApplyResources(this.updateToolStripMenuItem, "updateToolStripMenuItem");
            this.updateToolStripMenuItem.Name = "updateToolStripMenuItem";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // columnSetupToolStripMenuItem
            // 
            this.actionList.SetAction(this.columnSetupToolStripMenuItem, "actColumnSetup");
            this.columnSetupToolStripMenuItem.Name = "columnSetupToolStripMenuItem";
            resources.ApplyResources(this.columnSetupToolStripMenuItem, "columnSetupToolStripMenuItem");
            // 
            // tpEmerging
            // 
            this.tpEmerging.Controls.Add(this.lvEmergingChartPatterns);
            resources.ApplyResources(this.tpEmerging, "tpEmerging");
            this.tpEmerging.Name = "tpEmerging";
            this.tpEmerging.UseVisualStyleBackColor = true;
            // 
            // lvEmergingChartPatterns
            // 
            this.lvEmergingChartPatterns.AllowColumnReorder = true;
            this.lvEmergingChartPatterns.ContextMenuStrip = this.contextMenu;
            this.lvEmergingChartPatterns.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
            resources.ApplyResources(this.lvEmergingChartPatterns, "lvEmergingChartPatterns");
            this.lvEmergingChartPatterns.FullRowSelect = true;
            this.lvEmergingChartPatterns.HideSelection = false;
            this.lvEmergingChartPatterns.Name = "lvEmergingChartPatterns";
            this.lvEmergingChartPatterns.OwnerDraw = true;
            this.lvEmergingChartPatterns.PatternsType = BRIRETO.Clients.WinForms.Web_References.AutochartistService.AutochartistRequestType.EmergingPatterns;
            this.lvEmergingChartPatterns.SelectedObject = null;
            this.lvEmergingChartPatterns.ShowItemToolTips = true;
            this.lvEmergingChartPatterns.SortColumn = "ChartPatternResult";
            this.lvEmergingChartPatterns.SortReverse = true;
            this.lvEmergingChartPatterns.UseCompatibleStateImageBehavior = false;
            this.lvEmergingChartPatterns.View = System.Windows.Forms.View.Details;
            this.lvEmergingChartPatterns.VirtualMode = true;
            this.lvEmergingChartPatterns.SelectedIndexChanged += new System.EventHandler(this.lv_SelectedIndexChanged);
            // 
            // tpTradeIdeas
            // 
            this.tpTradeIdeas.Controls.Add(this.lvTradeIdeas);
            resources.ApplyResources(this.tpTradeIdeas, "tpTradeIdeas");
            this.tpTradeIdeas.Name = "tpTradeIdeas";
            this.tpTradeIdeas.UseVisualStyleBackColor = true;
            // 
            // lvTradeIdeas
            // 
            this.lvTradeIdeas.AllowColumnReorder = true;
            this.lvTradeIdeas.ContextMenuStrip = this.contextMenu;
            this.lvTradeIdeas.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
            resources.ApplyResources(this.lvTradeIdeas, "lvTradeIdeas");
            this.lvTradeIdeas.FullRowSelect = true;
            this.lvTradeIdeas.HideSelection = false;
            this.lvTradeIdeas.Name = "lvTradeIdeas";
            this.lvTradeIdeas.OwnerDraw = true;
            this.lvTradeIdeas.PatternsType = BRIRETO.Clients.WinForms.Web_References.AutochartistService.AutochartistRequestType.TradeIdeas;
            this.lvTradeIdeas.SelectedObject = null;
            this.lvTradeIdeas.ShowItemToolTips = true;
            this.lvTradeIdeas.SortColumn = "TradeIdeasResult";
            this.lvTradeIdeas.SortReverse = true;
            this.lvTradeIdeas.UseCompatibleStateImageBehavior = false;
            this.lvTradeIdeas.View = System.Windows.Forms.View.Details;
            this.lvTradeIdeas.VirtualMode = true;
            this.lvTradeIdeas.SelectedIndexChanged += new System.EventHandler(this.lv_SelectedIndexChanged);
            // 
            // pbImageLoadProgress
            // 
            resources.ApplyResources(this.pbImageLoadProgress, "pbImageLoadProgress");
            this.pbImageLoadProgress.MarqueeAnimationSpeed = 25;
            this.pbImageLoadProgress.Name = "pbImageLoadProgress";
            this.pbImageLoadProgress.Step = 1;
            this.pbImageLoadProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // zpbPatternImage
            // 
            this.zpbPatternImage.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.zpbPatternImage, "zpbPatternImage");
            this.zpbPatternImage.Image = null;
            this.zpbPatternImage.Name = "zpbPatternImage";
            this.zpbPatternImage.RedrawOnResize = false;
            this.zpbPatternImage.LoadCompleted += new System.ComponentModel.AsyncCompletedEventHandler(this.zpbPatternImage_LoadCompleted);
            this.zpbPatternImage.LoadProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.zpbPatternImage_LoadProgressChanged);
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.gbBottomLine, 0, 5);
            this.tableLayoutPanel.Controls.Add(this.lblTrendChange, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.lblQuality, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.gbTopLine, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.lblInitialTrend, 2, 1);
            this.tableLayoutPanel.Controls.Add(this.lbUniformity, 3, 1);
            this.tableLayoutPanel.Controls.Add(this.lblClarity, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.lblBreakout, 1, 3);
            this.tableLayoutPanel.Controls.Add(this.lblForecastFrom, 2, 3);
            this.tableLayoutPanel.Controls.Add(this.lblForecastTo, 3, 3);
            this.tableLayoutPanel.Controls.Add(this.lblTrendChangeValue, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.lblForecastFromValue, 2, 4);
            this.tableLayoutPanel.Controls.Add(this.lblForecastToValue, 3, 4);
            this.tableLayoutPanel.Controls.Add(this.pbQuality, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.pbInitialTrend, 2, 2);
            this.tableLayoutPanel.Controls.Add(this.pbClarity, 0, 4);
            this.tableLayoutPanel.Controls.Add(this.pbBreakout, 1, 4);
            this.tableLayoutPanel.Controls.Add(this.pbUniformity, 3, 2);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // gbBottomLine
            // 
            this.tableLayoutPanel.SetColumnSpan(this.gbBottomLine, 4);
            resources.ApplyResources(this.gbBottomLine, "gbBottomLine");
            this.gbBottomLine.Name = "gbBottomLine";
            this.gbBottomLine.TabStop = false;
            // 
            // lblTrendChange
            // 
            resources.ApplyResources(this.lblTrendChange, "lblTrendChange");
            this.lblTrendChange.BackColor = System.Drawing.SystemColors.Control;
            this.lblTrendChange.Name = "lblTrendChange";
            // 
            // lblQuality
            // 
            resources.ApplyResources(this.lblQuality, "lblQuality");
            this.lblQuality.BackColor = System.Drawing.SystemColors.Control;
            this.lblQuality.Name = "lblQuality";
            // 
            // gbTopLine
            // 
            this.tableLayoutPanel.SetColumnSpan(this.gbTopLine, 4);
            resources.ApplyResources(this.gbTopLine, "gbTopLine");
            this.gbTopLine.Name = "gbTopLine";
            this.gbTopLine.TabStop = false;
            // 
            // lblInitialTrend
            // 
            resources.ApplyResources(this.lblInitialTrend, "lblInitialTrend");
            this.lblInitialTrend.BackColor = System.Drawing.SystemColors.Control;
            this.lblInitialTrend.Name = "lblInitialTrend";
            // 
            // lbUniformity
            // 
            resources.ApplyResources(this.lbUniformity, "lbUniformity");
            this.lbUniformity.BackColor = System.Drawing.SystemColors.Control;
            this.lbUniformity.Name = "lbUniformity";
            // 
            // lblClarity
            // 
            resources.ApplyResources(this.lblClarity, "lblClarity");
            this.lblClarity.BackColor = System.Drawing.SystemColors.Control;
            this.lblClarity.Name = "lblClarity";
            // 
            // lblBreakout
            // 
            resources.ApplyResources(this.lblBreakout, "lblBreakout");
            this.lblBreakout.BackColor = System.Drawing.SystemColors.Control;
            this.lblBreakout.Name = "lblBreakout";
            // 
            // lblForecastFrom
            // 
            resources.ApplyResources(this.lblForecastFrom, "lblForecastFrom");
            this.lblForecastFrom.BackColor = System.Drawing.SystemColors.Control;
            this.lblForecastFrom.Name = "lblForecastFrom";
            // 
            // lblForecastTo
            // 
            resources.ApplyResources(this.lblForecastTo, "lblForecastTo");
            this.lblForecastTo.BackColor = System.Drawing.SystemColors.Control;
            this.lblForecastTo.Name = "lblForecastTo";
            // 
            // lblTrendChangeValue
            // 
            resources.ApplyResources(this.lblTrendChangeValue, "lblTrendChangeValue");
            this.lblTrendChangeValue.Name = "lblTrendChangeValue";
            // 
            // lblForecastFromValue
            // 
            resources.ApplyResources(this.lblForecastFromValue, "lblForecastFromValue");
            this.lblForecastFromValue.Name = "lblForecastFromValue";
            // 
            // lblForecastToValue
            // 
            resources.ApplyResources(this.lblForecastToValue, "lblForecastToValue");
            this.lblForecastToValue.Name = "lblForecastToValue";
            // 
            // pbQuality
            // 
            this.pbQuality.BlocksCount = 10;
            resources.ApplyResources(this.pbQuality, "pbQuality");
            this.pbQuality.Name = "pbQuality";
            this.pbQuality.RedrawOnResize = true;
            this.pbQuality.Value = 0;
            // 
            // pbInitialTrend
            // 
            this.pbInitialTrend.BlocksCount = 10;
            resources.ApplyResources(this.pbInitialTrend, "pbInitialTrend");
            this.pbInitialTrend.Name = "pbInitialTrend";
            this.pbInitialTrend.RedrawOnResize = true;
            this.pbInitialTrend.Value = 0;
            // 
            // pbClarity
            // 
            this.pbClarity.BlocksCount = 10;
            resources.ApplyResources(this.pbClarity, "pbClarity");
            this.pbClarity.Name = "pbClarity";
            this.pbClarity.RedrawOnResize = true;
            this.pbClarity.Value = 0;
            // 
            // pbBreakout
            // 
            this.pbBreakout.BlocksCount = 10;
            resources.ApplyResources(this.pbBreakout, "pbBreakout");
            this.pbBreakout.Name = "pbBreakout";
            this.pbBreakout.RedrawOnResize = true;
            this.pbBreakout.Value = 0;
            // 
            // pbUniformity
            // 
            this.pbUniformity.BlocksCount = 10;
            resources.ApplyResources(this.pbUniformity, "pbUniformity");
            this.pbUniformity.Name = "pbUniformity";
            this.pbUniformity.RedrawOnResize = true;
            this.pbUniformity.Value = 0;
            // 
            // pnlSymbol
            // 
            this.pnlSymbol.Controls.Add(this.btnNewOrder);
            this.pnlSymbol.Controls.Add(this.lblSymbol);
            resources.ApplyResources(this.pnlSymbol, "pnlSymbol");
            this.pnlSymbol.Name = "pnlSymbol";
            // 
            // btnNewOrder
            // 
            this.actionList.SetAction(this.btnNewOrder, "actNewOrder");
            resources.ApplyResources(this.btnNewOrder, "btnNewOrder");
            this.btnNewOrder.Name = "btnNewOrder";
            this.btnNewOrder.UseVisualStyleBackColor = true;
            // 
            // lblSymbol
            // 
            resources.ApplyResources(this.lblSymbol, "lblSymbol");
            this.lblSymbol.Name = "lblSymbol";
            // 
            // lblDisclosure
            // 
            this.lblDisclosure.BackColor = System.Drawing.Color.White;
            this.lblDisclosure.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.lblDisclosure, "lblDisclosure");
            this.lblDisclosure.Name = "lblDisclosure";
            this.lblDisclosure.ReadOnly = true;
            this.lblDisclosure.TabStop = false;
            this.lblDisclosure.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.lblDisclosure_LinkClicked);
            this.lblDisclosure.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblDisclosure_MouseMove);
            // 
            // toolTip
            // 
            this.toolTip.AutomaticDelay = 1000;
            this.toolTip.AutoPopDelay = 60000;
            this.toolTip.InitialDelay = 1000;
            this.toolTip.ReshowDelay = 200;
            // 
            // groupGeneral
            // 
            this.groupGeneral.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actColumnSetup,
            this.actUpdate,
            this.actNewOrder});
            this.groupGeneral.Name = "groupGeneral";
            resources.ApplyResources(this.groupGeneral, "groupGeneral");
            // 
            // actColumnSetup
            // 
            this.actColumnSetup.IntroductionDate = new System.DateTime(2013, 8, 23, 12, 45, 23, 618);
            this.actColumnSetup.Name = "actColumnSetup";
            resources.ApplyResources(this.actColumnSetup, "actColumnSetup");
            this.actColumnSetup.Click += new System.EventHandler(this.actColumnSetup_Click);
            // 
            // actUpdate
            // 
            this.actUpdate.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Refresh;
            this.actUpdate.IntroductionDate = new System.DateTime(2013, 8, 26, 13, 55, 51, 372);
            this.actUpdate.Name = "actUpdate";
            this.actUpdate.Shortcut = System.Windows.Forms.Keys.F5;
            resources.ApplyResources(this.actUpdate, "actUpdate");
            this.actUpdate.Click += new System.EventHandler(this.actUpdate_Click);
            // 
            // actNewOrder
            // 
            this.actNewOrder.IntroductionDate = new System.DateTime(2013, 8, 26, 21, 51, 17, 996);
            this.actNewOrder.Name = "actNewOrder";
            resources.ApplyResources(this.actNewOrder, "actNewOrder");
            this.actNewOrder.Click += new System.EventHandler(this.actNewOrder_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.HeaderText = "AutoChartist";
            this.Name = "AutochartistPanel";
            this.TabHeader = "AutoChartist";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxHits)).EndInit();
            this.TabControl.ResumeLayout(false);
            this.tpCompleted.ResumeLayout(false);
            this.contextMenu.ResumeLayout(false);
            this.tpEmerging.ResumeLayout(false);
            this.tpTradeIdeas.ResumeLayout(false);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.pnlSymbol.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
