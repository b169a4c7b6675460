/*
 * The main window's layout: the action list with the actions MainForm*.cs handle, the main menu
 * and tool strip bound to them by name, the status bar and the docking workspace. The menus that
 * list panels (View, File > New) are filled from the panel categories in the constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Docking;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Clients.Trader
{
    partial class MainForm
    {
        private IContainer components;
        private ActionList actionList;
        private ActionGroup groupFile, groupTrading, groupResearch, groupTools, groupHelp;

        private Action actLogon, actLogoff, actExit, actNewWorkspace, actOpenWorkspace, actSaveWorkspace, actSaveWorkspaceAs,
            actRestoreDefaultLayout, actDownloadWorkspace, actSendWorkspace, actSaveAtClose, actSaveConfig, actExportXML,
            actImportXML, actBackupSettings, actRestoreSettings, actImportLayouts, actLoadSettings, actSaveSettings,
            actSaveSettingsAs, actNewWindow, actNewTab, actSelectAccount, actSelectAccount2;

        private Action actAbbrOrder, actOCOOrder, actOSOOrder, actCompoundOrder, actOptionsOrder, actTurboOrder, actNewQuotes,
            actNewQuoteBoard, actNewDOM, actNewCharts, actNewChart, actNewOptionChain, actNewTickStream, actHistQuotes,
            actSymbolLookup, actWorkingOrders, actCompletedOrders, actPositions, actAccountPLSummary, actHeatMap,
            actPositionTasks, actStrategyManager, actDailyLossLimit, actMarginCalculator, actHypoMarginCalculator,
            actPerformanceAnalyze, actAllocBlockManager, actExportABs, actImportABs, actResendABOrders,
            actContinuousContractRules, actRollConfig, actDomLauncher, actContracts;

        private Action actFinancialNews, actEconomicCalendar, actAutochartistCompletedPatterns, actAutochartistEmergingPatterns,
            actAutochartistTradeIdeas, actAlertsManager;

        private Action actOrderDefaults, actClearAfterSubmit, actConfNewOrder, actConfModifyOrder, actConfCancelOrder,
            actConfExitMkt, actConfClearTurbo, actCloseChartConfirmation, actNotifyNewFill, actNotifyCmdFailed,
            actVisibleOrdersOnly, actSoundAlerts, actConfirmAndNotify, actNotifyMail, actClientSideVolatility,
            actServerSideVolatility, actUseInterpolatedVolatility, actGlobalCrosshair, actSelectCrosshair, actShortcuts,
            actAllowDDE, actActivateSnippingTool, actShowCancelled, actShowRejected, actCurSessions, actChangePassword,
            actDataFeedEntitlement, actRollback;

        private Action actQuickStart, actTutorialAction, actApiExamples, actReleaseNotes, actNewFeatures, actContactUs,
            actRemoteAssistance, actCustomIndicatorsMigrationNotes, actAbout;

        private MenuStrip menuStrip1;
        private ToolStrip toolStrip1;
        private StatusStrip statusStrip1;
        private ToolStripMenuItem fileToolStripMenuItem, newToolStripMenuItem, viewToolStripMenuItem, recentlyClosedToolStripMenuItem,
            openWindowsToolStripMenuItem, tradingToolStripMenuItem, allocationBlocksToolStripMenuItem,
            performanceAnalyzeToolStripMenuItem, researchToolStripMenuItem, toolsToolStripMenuItem,
            emailNotificationsToolStripMenuItem, showFullDateToolStripMenuItem, pluginToolStripMenuItem,
            selectAccountToolStripMenuItem, helpToolStripMenuItem, tutorialsToolStripMenuItem;
        private ToolStripSeparator allocationBlocksToolStripSeparator, remotingToolStripSeparator, toolStripMenuItemAfterVideo;
        private ToolStripStatusLabel lbConnection, lbCurrentWorkspace, lbServerStrategies, lbAutoX, lbMarketReplay, lbChat, lbClock;
        private BRIRETO.Clients.WinForms.Controls.ConnectionStatus connectionStatus1;
        private WorkspaceContainer workspaceContainer;
        private ImageList imgTrafficLights;
        private ToolTip toolTip1;
        private Timer timerClock;
        private SaveFileDialog sfdExportXML;
        private OpenFileDialog ofdImportXml;

        private void InitializeComponent()
        {
            components = new Container();
            actionList = new ActionList(components);
            ((ISupportInitialize)actionList).BeginInit();
            SuspendLayout();

            groupFile = Group("groupFile", "File");
            actLogon = Act(groupFile, "actLogon", "&Log On...", actLogon_Click);
            actLogoff = Act(groupFile, "actLogoff", "Log O&ff", actLogoff_Click);
            actExit = Act(groupFile, "actExit", "E&xit", actExit_Click);
            actNewWorkspace = Act(groupFile, "actNewWorkspace", "New Workspace", actNewWorkspace_Click);
            actOpenWorkspace = Act(groupFile, "actOpenWorkspace", "Open Workspace...", actOpenWorkspace_Click);
            actSaveWorkspace = Act(groupFile, "actSaveWorkspace", "Save Workspace", actSaveWorkspace_Click);
            actSaveWorkspaceAs = Act(groupFile, "actSaveWorkspaceAs", "Save Workspace As...", actSaveWorkspaceAs_Click);
            actRestoreDefaultLayout = Act(groupFile, "actRestoreDefaultLayout", "Restore Default Workspace", actRestoreDefaultLayout_Click);
            actDownloadWorkspace = Act(groupFile, "actDownloadWorkspace", "Download Workspace...", actDownloadWorkspace_Click);
            actSendWorkspace = Act(groupFile, "actSendWorkspace", "Send Workspace...", actSendWorkspace_Click);
            actSaveAtClose = Act(groupFile, "actSaveAtClose", "Save Workspace on Exit", actSaveAtClose_Click);
            actSaveConfig = Act(groupFile, "actSaveConfig", "&Save Settings", actSaveConfig_Click);
            actExportXML = Act(groupFile, "actExportXML", "&Export Settings...", actExportXML_Click);
            actImportXML = Act(groupFile, "actImportXML", "&Import Settings...", actImportXML_Click);
            actBackupSettings = Act(groupFile, "actBackupSettings", "Backup Settings...", actBackupSettings_Click);
            actRestoreSettings = Act(groupFile, "actRestoreSettings", "Restore Settings...", actRestoreSettings_Click);
            actImportLayouts = Act(groupFile, "actImportLayouts", "Import Configuration from Other Versions...", actImportLayouts_Click);
            actLoadSettings = Act(groupFile, "actLoadSettings", "Load Settings", actLoadSettings_Click);
            actSaveSettings = Act(groupFile, "actSaveSettings", "Save Settings", actSaveSettings_Click);
            actSaveSettingsAs = Act(groupFile, "actSaveSettingsAs", "Save Settings As", actSaveSettingsAs_Click);
            actNewWindow = Act(groupFile, "actNewWindow", "New Window", actNewWindow_Click);
            actNewTab = Act(groupFile, "actNewTab", "New Tab", actNewTab_Click);
            actSelectAccount = Act(groupFile, "actSelectAccount", "&Account: {0}", null);
            actSelectAccount2 = Act(groupFile, "actSelectAccount2", "Account", null);
            foreach (var a in new[] { actSelectAccount, actSelectAccount2 })
            {
                a.HasCases = true;
                a.CaseClick += actSelectAccount_CaseClick;
                a.CaseDetails += actSelectAccount_CaseDetails;
            }

            groupTrading = Group("groupTrading", "Trading");
            actAbbrOrder = Act(groupTrading, "actAbbrOrder", "Standard Order Ticket", actAbbrOrder_Click);
            actOCOOrder = Act(groupTrading, "actOCOOrder", "OCO Order Ticket", actOCOOrder_Click);
            actOSOOrder = Act(groupTrading, "actOSOOrder", "OSO Order Ticket", actOSOOrder_Click);
            actCompoundOrder = Act(groupTrading, "actCompoundOrder", "Spread Order Ticket", actCompoundOrder_Click);
            actOptionsOrder = Act(groupTrading, "actOptionsOrder", "User-Defined Strategy Order Ticket", actOptionsOrder_Click);
            actTurboOrder = Act(groupTrading, "actTurboOrder", "Turbo Order", actTurboOrder_Click);
            actNewQuotes = Act(groupTrading, "actNewQuotes", "Quotes", actNewQuotes_Click);
            actNewQuoteBoard = Act(groupTrading, "actNewQuoteBoard", "Quote Board", actNewQuoteBoard_Click);
            actNewDOM = Act(groupTrading, "actNewDOM", "Depth of Market", actNewDOM_Click);
            actNewCharts = Act(groupTrading, "actNewCharts", "Chart", actNewCharts_Click);
            actNewChart = Act(groupTrading, "actNewChart", "New Chart", actNewChart_Click);
            actNewOptionChain = Act(groupTrading, "actNewOptionChain", "Options Chain", actNewOptionChain_Click);
            actNewTickStream = Act(groupTrading, "actNewTickStream", "Time && Sales", actNewTickStream_Click);
            actHistQuotes = Act(groupTrading, "actHistQuotes", "Daily OHLC History", actHistQuotes_Click);
            actSymbolLookup = Act(groupTrading, "actSymbolLookup", "Symbol Lookup...", actSymbolLookup_Click);
            actWorkingOrders = Act(groupTrading, "actWorkingOrders", "Working Orders", actClick_NewPanel);
            actCompletedOrders = Act(groupTrading, "actCompletedOrders", "Completed Orders", actClick_NewPanel);
            actPositions = Act(groupTrading, "actPositions", "Positions", actPositions_Click);
            actAccountPLSummary = Act(groupTrading, "actAccountPLSummary", "Account Summary", actAccountPLSummary_Click);
            actHeatMap = Act(groupTrading, "actHeatMap", "Heat Map", actHeatMap_Click);
            actPositionTasks = Act(groupTrading, "actPositionTasks", "Task Manager...", actPositionTasks_Click);
            actStrategyManager = Act(groupTrading, "actStrategyManager", "Strategy Manager", actClick_NewPanel);
            actDailyLossLimit = Act(groupTrading, "actDailyLossLimit", "Daily Loss Limit...", actDailyLossLimit_Click);
            actMarginCalculator = Act(groupTrading, "actMarginCalculator", "Margin Calculator", actClick_NewPanel);
            actHypoMarginCalculator = Act(groupTrading, "actHypoMarginCalculator", "Hypothetical Margin Calculator", actClick_NewPanel);
            actPerformanceAnalyze = Act(groupTrading, "actPerformanceAnalyze", "Performance Analysis", actClick_NewPanel);
            actAllocBlockManager = Act(groupTrading, "actAllocBlockManager", "Allocation Blocks...", actAllocBlockManager_Click);
            actExportABs = Act(groupTrading, "actExportABs", "Export Allocation Blocks...", actExportABs_Click);
            actImportABs = Act(groupTrading, "actImportABs", "Import Allocation Blocks...", actImportABs_Click);
            actResendABOrders = Act(groupTrading, "actResendABOrders", "Suggest to Recreate Block Orders", actResendABOrders_Click);
            actContinuousContractRules = Act(groupTrading, "actContinuousContractRules", "Continuous Contract Rules...", actContinuousContractRules_Click);
            actRollConfig = Act(groupTrading, "actRollConfig", "Roll Settings...", actRollConfig_Click);
            actDomLauncher = Act(groupTrading, "actDomLauncher", "Depth Of Market Order Entry", actClick_NewPanel);
            actContracts = Act(groupTrading, "actContracts", "Contracts", actClick_NewPanel);

            groupResearch = Group("groupResearch", "Research");
            actFinancialNews = Act(groupResearch, "actFinancialNews", "Financial News", actFinancialNews_Click);
            actEconomicCalendar = Act(groupResearch, "actEconomicCalendar", "Economic Calendar", actEconomicCalendar_Click);
            actAutochartistCompletedPatterns = Act(groupResearch, "actAutochartistCompletedPatterns", "Completed Chart Patterns", actAutochartist_Click);
            actAutochartistEmergingPatterns = Act(groupResearch, "actAutochartistEmergingPatterns", "Emerging Chart Patterns", actAutochartist_Click);
            actAutochartistTradeIdeas = Act(groupResearch, "actAutochartistTradeIdeas", "Trade Ideas", actAutochartist_Click);
            actAlertsManager = Act(groupResearch, "actAlertsManager", "Price Alerts", actAlertsManager_Click);

            groupTools = Group("groupTools", "Tools");
            actOrderDefaults = Act(groupTools, "actOrderDefaults", "Order Defaults...", actOrderDefaults_Click);
            actClearAfterSubmit = Act(groupTools, "actClearAfterSubmit", "Clear Order Ticket after Submit", actClearAfterSubmit_Click);
            actConfNewOrder = Act(groupTools, "actConfNewOrder", "Confirm New Orders", actConfNewOrder_Click);
            actConfModifyOrder = Act(groupTools, "actConfModifyOrder", "Confirm Order Modification", actConfModifyOrder_Click);
            actConfCancelOrder = Act(groupTools, "actConfCancelOrder", "Confirm Order Cancel", actConfCancelOrder_Click);
            actConfExitMkt = Act(groupTools, "actConfExitMkt", "Confirm Exit at Market", actConfExitAtMkt_Click);
            actConfClearTurbo = Act(groupTools, "actConfClearTurbo", "Confirm Clear Turbo", actConfClearTurbo_Click);
            actCloseChartConfirmation = Act(groupTools, "actCloseChartConfirmation", "Confirm Saving Chart Template on Close", saveChartTemplateOnCloseToolStripMenuItem_Click);
            actNotifyNewFill = Act(groupTools, "actNotifyNewFill", "Notify on New Fill", actNotifyNewFill_Click);
            actNotifyCmdFailed = Act(groupTools, "actNotifyCmdFailed", "Notify on Failed Command", actNotifyCmdFailed_Click);
            actVisibleOrdersOnly = Act(groupTools, "actVisibleOrdersOnly", "Notify for Visible Orders Only", actVisibleOrdersOnly_Click);
            actSoundAlerts = Act(groupTools, "actSoundAlerts", "Sound Alerts...", actSoundAlerts_Click);
            actConfirmAndNotify = Act(groupTools, "actConfirmAndNotify", "Confirmations and Notifications...", actConfirmAndNotify_Click);
            actNotifyMail = Act(groupTools, "actNotifyMail", "E-mail Notifications...", actNotifyMail_Click);
            actClientSideVolatility = Act(groupTools, "actClientSideVolatility", "Client-Side Volatility", actClientSideVolatility_Click);
            actServerSideVolatility = Act(groupTools, "actServerSideVolatility", "Server-Side Volatility", actServerSideVolatility_Click);
            actUseInterpolatedVolatility = Act(groupTools, "actUseInterpolatedVolatility", "Use Interpolated Volatility", actUseInterpolatedVolatility_Click);
            actGlobalCrosshair = Act(groupTools, "actGlobalCrosshair", "Global Crosshair", actGlobalCrosshair_Click);
            actSelectCrosshair = Act(groupTools, "actSelectCrosshair", "Crosshair per Chart", actSelectCrosshair_Click);
            actShortcuts = Act(groupTools, "actShortcuts", "Keyboard Shortcuts...", actShortcuts_Click);
            actAllowDDE = Act(groupTools, "actAllowDDE", "Allow DDE", actAllowDDE_Click);
            actActivateSnippingTool = Act(groupTools, "actActivateSnippingTool", "Snipping Tool", actActivateSnippingTool_Click);
            actShowCancelled = Act(groupTools, "actShowCancelled", "Show Cancelled Orders", actShowCancelled_Click);
            actShowRejected = Act(groupTools, "actShowRejected", "Show Rejected Orders", actShowRejected_Click);
            actCurSessions = Act(groupTools, "actCurSessions", "Current Sessions...", actCurSessions_Click);
            actChangePassword = Act(groupTools, "actChangePassword", "Change Password...", actChangePassword_Click);
            actDataFeedEntitlement = Act(groupTools, "actDataFeedEntitlement", "Market Data Subscriptions...", actDataFeedEntitlement_Click);
            actRollback = Act(groupTools, "actRollback", "Roll Back to the Previous Version...", actRollback_Click);

            groupHelp = Group("groupHelp", "Help");
            actQuickStart = Act(groupHelp, "actQuickStart", "Quick Start...", actQuickStart_Click);
            actTutorialAction = Act(groupHelp, "actTutorialAction", "Video Tutorials", actTutorialAction_Click);
            actApiExamples = Act(groupHelp, "actApiExamples", "API Examples", actApiExamples_Click);
            actReleaseNotes = Act(groupHelp, "actReleaseNotes", "Release Notes", actReleaseNotes_Click);
            actNewFeatures = Act(groupHelp, "actNewFeatures", "New Features", actNewFeatures_Click);
            actContactUs = Act(groupHelp, "actContactUs", "Contact Us", actContactUs_Click);
            actRemoteAssistance = Act(groupHelp, "actRemoteAssistance", "Remote Assistance...", actRemoteAssistance_Click);
            actCustomIndicatorsMigrationNotes = Act(groupHelp, "actCustomIndicatorsMigrationNotes", "Custom Indicators Migration Notes", actCustomIndicatorsMigrationNotes_Click);
            actAbout = Act(groupHelp, "actAbout", "&About...", actAbout_Click);

            _pluginsActionGroup = Group("groupPlugins", "Plug-ins");
            actionList.Update += actionList_Update;

            newToolStripMenuItem = Menu("newToolStripMenuItem", "&New",
                Item("actAbbrOrder"), Item("actOCOOrder"), Item("actOSOOrder"), Item("actCompoundOrder"), Item("actOptionsOrder"),
                new ToolStripSeparator(), Item("actNewCharts"), Item("actNewOptionChain"), Item("actNewTickStream"));
            fileToolStripMenuItem = Menu("fileToolStripMenuItem", "&File",
                Item("actLogon"), Item("actLogoff"), new ToolStripSeparator(), newToolStripMenuItem, new ToolStripSeparator(),
                Item("actNewWorkspace"), Item("actOpenWorkspace"), Item("actSaveWorkspace"), Item("actSaveWorkspaceAs"),
                Item("actRestoreDefaultLayout"), Item("actDownloadWorkspace"), Item("actSendWorkspace"), Item("actSaveAtClose"),
                new ToolStripSeparator(), Item("actSaveConfig"), Item("actExportXML"), Item("actImportXML"), Item("actBackupSettings"),
                Item("actRestoreSettings"), Item("actImportLayouts"), new ToolStripSeparator(), Item("actExit"));

            recentlyClosedToolStripMenuItem = Menu("recentlyClosedToolStripMenuItem", "Recently Closed");
            openWindowsToolStripMenuItem = Menu("openWindowsToolStripMenuItem", "Open Windows");
            viewToolStripMenuItem = Menu("viewToolStripMenuItem", "&View", recentlyClosedToolStripMenuItem, openWindowsToolStripMenuItem);

            allocationBlocksToolStripSeparator = new ToolStripSeparator();
            allocationBlocksToolStripMenuItem = Menu("allocationBlocksToolStripMenuItem", "Allocation Blocks",
                Item("actAllocBlockManager"), Item("actExportABs"), Item("actImportABs"), Item("actResendABOrders"));
            performanceAnalyzeToolStripMenuItem = Item("actPerformanceAnalyze");
            performanceAnalyzeToolStripMenuItem.Name = "performanceAnalyzeToolStripMenuItem";
            // no separators here: the drop-down's items are read as menu items (GetPerformanceAnalyzeMenuItem)
            tradingToolStripMenuItem = Menu("tradingToolStripMenuItem", "&Trading",
                Item("actAbbrOrder"), Item("actOCOOrder"), Item("actOSOOrder"), Item("actCompoundOrder"), Item("actOptionsOrder"),
                Item("actTurboOrder"), Item("actNewQuotes"), Item("actNewDOM"), Item("actWorkingOrders"), Item("actCompletedOrders"),
                Item("actPositions"), Item("actAccountPLSummary"), Item("actDomLauncher"),
                Item("actSymbolLookup"), Item("actContracts"), Item("actHistQuotes"), Item("actHeatMap"), Item("actPositionTasks"),
                Item("actStrategyManager"), Item("actDailyLossLimit"), Item("actMarginCalculator"), Item("actHypoMarginCalculator"),
                performanceAnalyzeToolStripMenuItem, allocationBlocksToolStripMenuItem, Item("actContinuousContractRules"),
                Item("actRollConfig"));
            tradingToolStripMenuItem.DropDownOpening += tradingToolStripMenuItem_DropDownOpening;

            researchToolStripMenuItem = Menu("researchToolStripMenuItem", "&Research",
                Item("actFinancialNews"), Item("actEconomicCalendar"), new ToolStripSeparator(),
                Item("actAutochartistCompletedPatterns"), Item("actAutochartistEmergingPatterns"), Item("actAutochartistTradeIdeas"),
                new ToolStripSeparator(), Item("actAlertsManager"));

            emailNotificationsToolStripMenuItem = Item("actNotifyMail");
            emailNotificationsToolStripMenuItem.Name = "emailNotificationsToolStripMenuItem";
            showFullDateToolStripMenuItem = new ToolStripMenuItem { Name = "showFullDateToolStripMenuItem", Text = "Show Full Date in Status Bar", CheckOnClick = true };
            remotingToolStripSeparator = new ToolStripSeparator();
            pluginToolStripMenuItem = Menu("pluginToolStripMenuItem", "Plug-ins");
            toolsToolStripMenuItem = Menu("toolsToolStripMenuItem", "T&ools",
                Item("actOrderDefaults"), Item("actClearAfterSubmit"),
                Menu("confirmationsToolStripMenuItem", "Confirmations", Item("actConfNewOrder"), Item("actConfModifyOrder"),
                    Item("actConfCancelOrder"), Item("actConfExitMkt"), Item("actConfClearTurbo"), Item("actCloseChartConfirmation")),
                Menu("notificationsToolStripMenuItem", "Notifications", Item("actNotifyNewFill"), Item("actNotifyCmdFailed"),
                    Item("actVisibleOrdersOnly")),
                Item("actSoundAlerts"), Item("actConfirmAndNotify"), emailNotificationsToolStripMenuItem, new ToolStripSeparator(),
                Menu("volatilityToolStripMenuItem", "Options Volatility", Item("actClientSideVolatility"),
                    Item("actServerSideVolatility"), new ToolStripSeparator(), Item("actUseInterpolatedVolatility")),
                Menu("crosshairToolStripMenuItem", "Crosshair", Item("actGlobalCrosshair"), Item("actSelectCrosshair")),
                Item("actShowCancelled"), Item("actShowRejected"), showFullDateToolStripMenuItem, Item("actShortcuts"),
                Item("actActivateSnippingTool"), remotingToolStripSeparator, Item("actAllowDDE"), new ToolStripSeparator(),
                Item("actCurSessions"), Item("actChangePassword"), Item("actDataFeedEntitlement"), Item("actRollback"),
                pluginToolStripMenuItem);

            selectAccountToolStripMenuItem = Item("actSelectAccount");
            selectAccountToolStripMenuItem.Name = "selectAccountToolStripMenuItem";

            toolStripMenuItemAfterVideo = new ToolStripSeparator { Name = "toolStripMenuItemAfterVideo" };
            tutorialsToolStripMenuItem = Menu("tutorialsToolStripMenuItem", "Tutorials", Item("actTutorialAction"), Item("actApiExamples"));
            helpToolStripMenuItem = Menu("helpToolStripMenuItem", "&Help",
                Item("actQuickStart"), tutorialsToolStripMenuItem, toolStripMenuItemAfterVideo, Item("actReleaseNotes"),
                Item("actNewFeatures"), Item("actCustomIndicatorsMigrationNotes"), new ToolStripSeparator(), Item("actContactUs"),
                Item("actRemoteAssistance"), new ToolStripSeparator(), Item("actAbout"));

            menuStrip1 = new MenuStrip { Name = "menuStrip1" };
            menuStrip1.Items.AddRange(new ToolStripItem[] { fileToolStripMenuItem, viewToolStripMenuItem, tradingToolStripMenuItem,
                researchToolStripMenuItem, toolsToolStripMenuItem, helpToolStripMenuItem, selectAccountToolStripMenuItem });

            toolStrip1 = new ToolStrip { Name = "toolStrip1", GripStyle = ToolStripGripStyle.Hidden };
            toolStrip1.Items.AddRange(new ToolStripItem[] { Button("actLogon"), Button("actLogoff"), new ToolStripSeparator(),
                Button("actNewQuotes"), Button("actNewDOM"), Button("actAbbrOrder"), Button("actNewChart"), new ToolStripSeparator(),
                Button("actWorkingOrders"), Button("actPositions"), Button("actAccountPLSummary"), new ToolStripSeparator(),
                Button("actLoadSettings"), Button("actSaveSettings"), Button("actSaveSettingsAs"), new ToolStripSeparator() });
            var accountButton = new ToolStripDropDownButton { Name = "accountToolStripDropDownButton" };
            actionList.SetAction(accountButton, "actSelectAccount2");
            toolStrip1.Items.Add(accountButton);

            imgTrafficLights = new ImageList(components) { ImageSize = new Size(16, 16), ColorDepth = ColorDepth.Depth32Bit };
            foreach (var light in new[] { ("red", Color.Red), ("yellow", Color.Gold), ("green", Color.LimeGreen) })
                imgTrafficLights.Images.Add(light.Item1, Dot(light.Item2));

            lbConnection = new ToolStripStatusLabel { Name = "lbConnection" };
            lbCurrentWorkspace = new ToolStripStatusLabel { Name = "lbCurrentWorkspace", Spring = true, TextAlign = ContentAlignment.MiddleLeft, DoubleClickEnabled = true };
            lbCurrentWorkspace.DoubleClick += lbCurrentWorkspace_DoubleClick;
            lbCurrentWorkspace.MouseEnter += lbCurrentWorkspace_MouseEnter;
            lbCurrentWorkspace.MouseLeave += lbCurrentWorkspace_MouseLeave;
            lbServerStrategies = new ToolStripStatusLabel { Name = "lbServerStrategies", IsLink = true, Visible = false };
            lbServerStrategies.Click += lbServerStrategies_Click;
            lbAutoX = new ToolStripStatusLabel { Name = "lbAutoX", Text = "AutoX", Visible = false, DoubleClickEnabled = true };
            lbAutoX.DoubleClick += tsslTradeStation_DoubleClick;
            lbMarketReplay = new ToolStripStatusLabel { Name = "lbMarketReplay", Text = "Market Replay", Visible = false };
            lbChat = new ToolStripStatusLabel { Name = "lbChat", Text = "Chat" };
            lbChat.Click += lbChat_Click;
            lbClock = new ToolStripStatusLabel { Name = "lbClock", DoubleClickEnabled = true };
            lbClock.DoubleClick += (s, e) => ShouldShowFullDate = !ShouldShowFullDate;
            statusStrip1 = new StatusStrip { Name = "statusStrip1", ShowItemToolTips = true };
            statusStrip1.Items.AddRange(new ToolStripItem[] { lbConnection, lbCurrentWorkspace, lbServerStrategies, lbAutoX, lbMarketReplay, lbChat, lbClock });

            workspaceContainer = new WorkspaceContainer { Name = "workspaceContainer", Dock = DockStyle.Fill };
            toolTip1 = new ToolTip(components);
            timerClock = new Timer(components) { Interval = 1000, Enabled = true };
            timerClock.Tick += timerClock_Tick;
            sfdExportXML = new SaveFileDialog { DefaultExt = "xml", Filter = "Xml files (*.xml)|*.xml" };
            ofdImportXml = new OpenFileDialog { DefaultExt = "xml", Filter = "Xml files (*.xml)|*.xml" };

            Controls.Add(workspaceContainer);
            Controls.Add(toolStrip1);
            Controls.Add(menuStrip1);
            Controls.Add(statusStrip1);
            MainMenuStrip = menuStrip1;
            Name = "MainForm";
            ClientSize = new Size(1200, 760);
            StartPosition = FormStartPosition.CenterScreen;
            ((ISupportInitialize)actionList).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private ActionGroup Group(string name, string text)
        {
            var group = new ActionGroup { Name = name, Text = text };
            actionList.ActionGroups.Add(group);
            return group;
        }

        private static Action Act(ActionGroup group, string name, string text, EventHandler click)
        {
            var action = new Action { Name = name, Text = text };
            if (click != null)
                action.Click += click;
            group.Actions.Add(action);
            return action;
        }

        private ToolStripMenuItem Item(string actionName)
        {
            var item = new ToolStripMenuItem();
            actionList.SetAction(item, actionName);
            return item;
        }

        private ToolStripButton Button(string actionName)
        {
            var item = new ToolStripButton { DisplayStyle = ToolStripItemDisplayStyle.Text };
            actionList.SetAction(item, actionName);
            return item;
        }

        private static ToolStripMenuItem Menu(string name, string text, params ToolStripItem[] items)
        {
            var menu = new ToolStripMenuItem(text) { Name = name };
            menu.DropDownItems.AddRange(items);
            return menu;
        }

        private static Bitmap Dot(Color color)
        {
            var bitmap = new Bitmap(16, 16);
            using (var g = Graphics.FromImage(bitmap))
            using (var brush = new SolidBrush(color))
                g.FillEllipse(brush, 3, 3, 10, 10);
            return bitmap;
        }
    }
}
