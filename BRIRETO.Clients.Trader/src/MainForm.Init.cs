/*
 * Part of the main window: its constructor and state. The constructor registers the panel
 * categories (the View menu, File > New and the workspace), loads the stored configuration, joins
 * the plug-ins and hooks the connection's events; the dependencies the container makes reach the
 * parameterless form through Composition.StaticAccess.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Internal;
using BRIRETO.Api.Users;
using BRIRETO.Clients.Trader.Classes;
using BRIRETO.Clients.Trader.Composition;
using BRIRETO.Clients.Trader.Panels;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.Handlers;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit;
using BRIRETO.Clients.WinForms.Dialogs.PeriodicMailNotification;
using BRIRETO.Clients.WinForms.Dialogs.Rollbacks;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.Clients.WinForms.Panels.AccountSummary;
using BRIRETO.Clients.WinForms.Panels.Chat;
using BRIRETO.Clients.WinForms.Panels.Chat.Schedule;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.Clients.WinForms.Panels.HeatMap;
using BRIRETO.Clients.WinForms.Panels.MarginCalculator;
using BRIRETO.Clients.WinForms.Panels.OrderTicket;
using BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds;
using BRIRETO.Clients.WinForms.Panels.Positions;
using BRIRETO.Clients.WinForms.Web_References.AutochartistService;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.Storage;
using StaticAccess = BRIRETO.Clients.Trader.Composition.StaticAccess;
using BRIRETO.Clients.AutoX;
using BRIRETO.Clients.Charts;
using BRIRETO.Clients.MarketReplay;

namespace BRIRETO.Clients.Trader
{
    public partial class MainForm
    {
        private readonly ApiReconnecter _reconnecter = new ApiReconnecter();
        private readonly Dictionary<string, MessageDialog> _errors = new Dictionary<string, MessageDialog>();
        private readonly IRollback _rollback = StaticAccess.Rollback;
        private readonly ICheckPasswordExpiration _checkPasswordExpiration = StaticAccess.CheckPasswordExpiration;
        private readonly SimpleEventManager _simpleEventManager;
        private ActionGroup _pluginsActionGroup;
        private bool _firsttime = true;
        private readonly IInitializeCharts _initializeCharts = StaticAccess.InitializeCharts;
        private DdeApi.Manager _dde;
        private readonly MarketReplayPlugin _marketReplay = new MarketReplayPlugin();

        /// <summary>Panels the File menu offers as a new window or a new tab.</summary>
        private static readonly Type[] NewWindowPanels =
        {
            typeof(QuoteListPanel), typeof(DOMPanel), typeof(OrderEntry), typeof(TickStreamPanel), typeof(CompletedOrderListPanel),
            typeof(HistoricalQuotesDialog)
        };

        private const string ConfigAccessErrorSuffix = "Please ask your system administrator to check the permissions to file/folder.";

        public MainForm()
        {
            InitializeComponent();
            Text = Labeling.AppTitle;
            Icon = Labeling.Icon;
            connectionStatus1 = new BRIRETO.Clients.WinForms.Controls.ConnectionStatus(components, Client) { ConnectionItem = lbConnection };

            _simpleEventManager = new SimpleEventManager(Client);
            // the chat and notification stores take the client's messages from the first login on (the chat panels and the status bar read them)
            StaticAccess.RegisterChatMessageObserver?.Register();
            StaticAccess.RegisterNotificationObserver?.Register();
            // the account check runs before the other login handlers
            ConnectionApi.LoginCompleted += TalriTia_OnLoginCompleted_BeforeAll;
            // the floating windows' status bars follow the connection
            ConnectionApi.LoginCompleted += (c, e) => DockForm.ConnectionState.Value = ConnectionState.Connected;
            ConnectionApi.LoginFailed += (c, e) => DockForm.ConnectionState.Value = ConnectionState.Disconnected;
            ConnectionApi.Disconnected += (c, e) => DockForm.ConnectionState.Value = ConnectionState.Disconnected;
            _reconnecter.Register(Client, TalriTia_OnLoginFailed);

            RegisterCategories();
            ViewManager.Manager.Register(workspaceContainer, viewToolStripMenuItem, () => ManifestResourceHelper.DefaultXml,
                new[] { "Quotes", "Depth of Market", "Order Tickets", "Working Orders", "Completed Orders", "Positions", "Account PL Summary" },
                recentlyClosedToolStripMenuItem, openWindowsToolStripMenuItem);
            PrepareNewWindowMenu();
            PreparePanelActions();
            PrepareTutorials();
            PrepareResearchAndIdeas();
            PrepareToolboxLinks();
            PreparePlugins();

            actSelectAccount.SetCasesFunc(() => Hub.Accounts.AvailableAccountsSeparated.Cast<object>());
            actSelectAccount2.SetCasesFunc(() => Hub.Accounts.AvailableAccountsSeparated.Cast<object>());

            Storage.Register(new XmlSerializableWrapper<Config>(Config.Instance));
            // the workspace layout is a section of the settings file (saved on exit, restored on the next start)
            Storage.Register(ViewManager.Manager);
            LoadConfiguration();
            DailyLossManager.Instance.Initialize(Client, GlobalConfig.DailyLossConfigs, Config.Instance.MailSettings);
            MailNotificationScheduler.InitializeMailScheduler(Config.Instance.MailSettings);
            var formStorage = Storage.Get<FormStorage>();
            if (!formStorage.Bounds.IsEmpty)
            {
                Bounds = formStorage.Bounds;
                WindowState = formStorage.WindowState == FormWindowState.Minimized ? FormWindowState.Normal : formStorage.WindowState;
            }
            OnWorkspaceChanged();

            WorkspaceHandlers.Instance.WorkspaceChanged += Instance_WorkspaceChanged;
            CultureManager.UICultureChanged += OnCultureChangeCommitted;
            Client.Allocation.AllocationBlocksChanged += TalriTia_OnAllocationBlocksChanged;
        }

        private IGFAdminClient Client => Global.Client;

        private IServerConnectionApi ConnectionApi => Client.Connection.Aggregate;

        private static XmlStorage Storage => UIGlobal.Storage;

        private static TraderLabeling Labeling => Config.Instance.Labeling;

        private static GlobalConfig GlobalConfig => Global.GlobalConfig;

        private static LoginSettings LoginSettings => Global.LoginSettings;

        private CurrentUser CurrentUser => ConnectionApi.CurrentUser;

        private bool MarketReplayEnabled => _marketReplay.GetConfiguration().Enabled;

        private void RegisterCategories()
        {
            var viewManager = ViewManager.Manager;
            foreach (var panelType in new[]
            {
                typeof(QuoteListPanel), typeof(DOMPanel), typeof(DOMLauncher), typeof(OrderEntry), typeof(AbbreviatedOrderPanel),
                typeof(OCOOrderPanel), typeof(OSOOrderPanel), typeof(CompoundOrderPanel), typeof(CustomCompoundOrderPanel),
                typeof(OpenedOrderListPanel), typeof(CompletedOrderListPanel), typeof(OrderDetailsPanel),
                typeof(PositionsPanel), typeof(AvgPositionListPanel), typeof(DetailedPositionListPanel), typeof(AccountSummaryPanel),
                typeof(ContractListPanel), typeof(OptionsChainPanel), typeof(TickStreamPanel),
                typeof(HistoricalQuotesDialog), typeof(HeatMapPanel), typeof(PriceAlertsManagerPanel), typeof(EconomicCalendarPanel),
                typeof(AutochartistPanel), typeof(StrategyManagerPanel),
                typeof(MarginCalculatorPanel), typeof(OvernightMarginCalculatorPanel), typeof(ChatPanel), typeof(NotificationPanel),
                typeof(ChatSchedulePanel), typeof(Panels.TradeConsole.TradeConsolePanel)
            })
                viewManager.RegisterCategory(panelType);
            // its chart is the chart plug-in's (ChartStub.CreateNewPresentationChart)
            viewManager.RegisterCategory(typeof(PerformanceAnalyzePanel));
            // opened for a strategy by the Strategy Manager, and the chat windows by the chat panel
            viewManager.RegisterCategory(typeof(StrategyOrderListPanel), false);
            viewManager.RegisterCategory(typeof(SingleChatPanel), false);
            viewManager.RegisterCategory(typeof(SingleNotificationPanel), false);
            BRIRETO.Clients.WinForms.Panels.News.Register(viewManager);
        }

        /// <summary>File > New: one item per panel type (its Tag), opened as a new window or a new tab.</summary>
        private void PrepareNewWindowMenu()
        {
            var index = 0;
            foreach (var panelType in NewWindowPanels)
            {
                var attribute = (BusinessPanelAttribute)Attribute.GetCustomAttribute(panelType, typeof(BusinessPanelAttribute));
                var item = new ToolStripMenuItem(Resources.LocalizeIf(attribute.Category)) { Tag = panelType };
                item.DropDownItems.AddRange(new ToolStripItem[] { Item(actNewWindow.Name), Item(actNewTab.Name) });
                newToolStripMenuItem.DropDownItems.Insert(index++, item);
            }
            newToolStripMenuItem.DropDownItems.Insert(index, new ToolStripSeparator());
        }

        /// <summary>The actions that open a panel by its type (actClick_NewPanel).</summary>
        private void PreparePanelActions()
        {
            actWorkingOrders.Tag = typeof(OpenedOrderListPanel);
            actCompletedOrders.Tag = typeof(CompletedOrderListPanel);
            actStrategyManager.Tag = typeof(StrategyManagerPanel);
            actMarginCalculator.Tag = typeof(OvernightMarginCalculatorPanel);
            actHypoMarginCalculator.Tag = typeof(MarginCalculatorPanel);
            actPerformanceAnalyze.Tag = typeof(PerformanceAnalyzePanel);
            actDomLauncher.Tag = typeof(DOMLauncher);
            actContracts.Tag = typeof(ContractListPanel);
        }

        private void PreparePlugins()
        {
            InitCharts();
            _dde = new DdeApi.Manager(Client);
            _marketReplay.Initialize(Client, () => _reconnecter.ConnectionContext);
            pluginToolStripMenuItem.DropDownItems.Add(GetMarketReplayMenuItem());
            var autoX = new AutoXPlugin();
            autoX.Initialize(Client, ViewManager.Manager);
            AddPluginSubMenu(autoX.ToString(), autoX.GetActions().ToList());
            pluginToolStripMenuItem.Visible = pluginToolStripMenuItem.DropDownItems.Count > 0;
        }

        private void LoadAllocationBlocks(IReadOnlyList<AllocationBlockTemplate> templates)
        {
            var warnings = templates.SelectMany(template => Client.Allocation.Validate(template)
                .Select(error => template.Name + ": " + error)).ToList();
            if (warnings.Any())
                OnAllocationBlockError(warnings);
            Hub.Accounts.AllocationBlocks.Value = templates.Select(Client.Allocation.Create).ToList();
        }

        private void TalriTia_OnAllocationBlocksChanged(ITalriTia client, AllocationBlocksChangedEventArgs e)
        {
            LoadAllocationBlocks(e.AllocationBlockTemplates);
        }

        private void LoadConfiguration(string filename, bool isStartupLoad)
        {
            LoadConfiguration(filename, null, trySavedConfigurations: isStartupLoad);
        }

        /// <summary>The status bar's chat item: the count of unread chat messages and notifications.</summary>
        private void UpdateChatStatusImage()
        {
            var chats = StaticAccess.GetChatMessages?.GetUnread().Count ?? 0;
            var notifications = StaticAccess.GetNotifications?.GetUnread().Count ?? 0;
            var unread = chats + notifications;
            lbChat.Visible = ConnectionApi.IsConnected;
            lbChat.Text = unread > 0 ? Resources.Localize("Chat ({0})", unread) : Resources.Localize("Chat");
            lbChat.Image = imgTrafficLights.Images[unread > 0 ? "yellow" : "green"];
        }

        private void lbChat_Click(object sender, EventArgs e)
        {
            StaticAccess.ActivateChatPanel?.Activate();
        }

    }
}
