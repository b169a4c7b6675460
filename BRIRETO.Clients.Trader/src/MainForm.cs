/*
 * Main trading window: it drives the app's lifecycle from first show through login, logout and
 * closing, and keeps the menu actions in step with the connection state and saved settings. OnLoad
 * hooks connection, error, trader and strategy events. OnShown, on the first show only, offers a
 * layout import and then opens the logon dialog. A completed login stores entitlement flags in
 * GlobalConfig, queues follow-up checks through BeginInvoke, and runs a one-shot Application.Idle
 * handler. OnFormClosing confirms the disconnect, saves the workspace and configuration, and
 * removes the handlers that OnLoad added, while actionList_Update recomputes each action's
 * Enabled, Visible and Checked state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Connection.Sessions;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Logging;
using BRIRETO.Api.Options;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Traders;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Users;
using BRIRETO.Clients.DdeApi.Classes;
using BRIRETO.Clients.Trader.Classes;
using BRIRETO.Clients.Trader.Dialogs;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Alerts;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Classes.Strategy.Management;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit;
using BRIRETO.Clients.WinForms.Dialogs.LoggedInUsers;
using BRIRETO.Clients.WinForms.Dialogs.Messages;
using BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds;
using BRIRETO.Clients.WinForms.Panels.Positions;
using BRIRETO.Clients.WinForms.Utils;
using BRIRETO.Domain.Common.Logging;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Dialogs.Startup;
using BRIRETO.WinForms.Docking.ToolStrips;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.Trader
{
    public partial class MainForm : Form, IUpdateMinSize
    {

		#region Creating tools menu

		/// <summary>
		/// Builds a menu item labelled with the localized name of _marketReplay. Each click asks
		/// _marketReplay for a configuration form owned by this window and shows it modelessly.
		/// </summary>
		private ToolStripItem GetMarketReplayMenuItem()
		{
			ToolStripItem item = new ToolMenuItem(Resources.Localize(_marketReplay.Name));
			item.Click += delegate { _marketReplay.GetConfigurationForm(this).Show(); };
			return item;
		}


		#endregion Creating tools menu

        /// <summary>
        /// Registers the plugin's actions in _pluginsActionGroup and adds a new submenu under the
        /// plugin menu. Each item is created blank and gets its behaviour from actionList, which
        /// links it to an action by name.
        /// </summary>
        private void AddPluginSubMenu(string text, IReadOnlyList<BRIRETO.WinForms.ActionList.Action> actions)
        {
            _pluginsActionGroup.Actions.AddRange(actions.ToArray());
            var subMenu = new ToolStripMenuItem(text);
            pluginToolStripMenuItem.DropDown.Items.Add(subMenu);
            // Every item is inserted at index 0, so walking the list in reverse keeps the original
            // order. For actions A, B, C, the inserts go C, then B before it, then A, which leaves
            // A, B, C.
            foreach (var action in actions.Reverse())
            {
                var item = new ToolStripMenuItem
                {
                    DisplayStyle = ToolStripItemDisplayStyle.ImageAndText
                };
                subMenu.DropDown.Items.Insert(0, item);
                actionList.SetAction(item, action.Name);
            }
        }

        /// <summary>
        /// Passes the client and the docking view manager to the chart initializer.
        /// </summary>
        private void InitCharts()
        {
	        _initializeCharts.Initialize(Client, ViewManager.Manager);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!DesignMode)
            {
                // The DDE action and its separator stay hidden until a login completes.
                // TalriTia_OnLoginCompleted then shows them if the session defines the "DDE"
                // property.
                actAllowDDE.Visible = remotingToolStripSeparator.Visible = false;

                actSaveAtClose.Checked = GlobalConfig.WorkspacesSaveAtClose;
            }
            
            // Help entries appear only when branding supplies a URL; a null or empty string hides
            // them.
            actContactUs.Visible = !string.IsNullOrEmpty(Labeling.ContactUsUrl);

            actReleaseNotes.Visible = !string.IsNullOrEmpty(TraderLabeling.Instance.ReleaseNotesUrl);
            actNewFeatures.Visible = !string.IsNullOrEmpty(TraderLabeling.Instance.NewFeaturesUrl);
            actQuickStart.Visible = !string.IsNullOrEmpty(Labeling.QuickStartUrl);

            menuStrip1.CanOverflow = true;
            if (!DesignMode)
            {
                // These subscriptions are removed one for one in OnFormClosing, so any handler
                // added here needs a matching removal there.
                ConnectionApi.LoginCompleted += TalriTia_OnLoginCompleted;
                Client.Logging.ErrorOccurred += TalriTia_OnErrorOccurred;
                Client.Traders.TraderError += TalriTia_OnTraderError;
                ConnectionApi.Disconnected += TalriTia_OnDisconnected;
                AutoXStub.State.PropertyChanged += TS_ActivationChanged;

                StrategyManager.Instance.ExecutionSideConfirmed += StrategyManagerExecutionSideConfirmed;
                RefreshStrategiesDisclaimer();
            }

            actRemoteAssistance.Visible = false;
        }

        /// <summary>
        /// The localized text is what the user sees, while the raw message serves as the duplicate
        /// key.
        /// </summary>
        private void TalriTia_OnTraderError(ITalriTia client, TraderErrorEventArgs e)
        {
            ShowErrorMessage(Resources.Localize(e.Message), e.Message);
        }

        private void TalriTia_OnErrorOccurred(ITalriTia c, ErrorEventArgs e)
        {
            ShowErrorMessage(Resources.Localize("System Error: {0}", e.Exception.Message), e.Exception.Message);
        }

        /// <summary>
        /// Collapses repeated errors into one dialog per key. If a dialog for the key is still
        /// open, its occurrence count goes up. Otherwise a new alerter owned by this form is stored
        /// in _errors and removed again when it closes. For example, the same exception text raised
        /// three times while the dialog is open gives one dialog and two AddOccurrence calls.
        /// Different exceptions that share a message text also share a dialog.
        /// </summary>
        private void ShowErrorMessage(string errorMessage, string duplicationKey)
        {
            _errors.Lookup(duplicationKey).Match(
                messageDialog => messageDialog.AddOccurrence(),
                () => _errors.Add(duplicationKey, new MessageDialogAlerter().WithOwner(FindForm()).WithText(errorMessage)
                    .OnClose(() => _errors.Remove(duplicationKey)).Alert()));

        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // _firsttime limits this to the first show. The import prompt runs before Connect,
            // because Connect opens the modal logon dialog.
            if (_firsttime)
            {
                _firsttime = false;
                Focus();
                BRIRETO.WinForms.Dialogs.DialogBase.LastActiveForm = this;
                CheckImportLayout();
                Connect();
            }
        }

        /// <summary>
        /// The import action is shown only when other installed versions are found and the
        /// suggestion flag is still set. After the prompt, the flag is cleared whatever the answer,
        /// so the question is asked at most once. The menu entry stays visible for the rest of the
        /// session.
        /// </summary>
        private void CheckImportLayout()
        {
            actImportLayouts.Visible = BRIRETO.WinForms.Dialogs.ImportLayouts.IsNeedShowImportLayouts() && GlobalConfig.SuggestImportLayout;
            if (actImportLayouts.Visible)
            {
                if (BRIRETO.WinForms.Dialogs.Messages.MessageDialog.Confirm(FindForm(),
                    Resources.Localize("There are other versions of the application found on your computer, do you want to see import layouts dialog now?\nYou can do it later from main menu \"File\" > \"Import Configuration from Other Versions\" dialog"),
                    Resources.Localize("Import configuration confirmation"), true))
                {
                    BRIRETO.WinForms.Dialogs.ImportLayouts.ShowImportLayouts(LoadConfiguration);
                }
                GlobalConfig.SuggestImportLayout = false;
            }
        }

        /// <summary>
        /// Opening the import dialog from the menu also clears the flag, so the startup prompt will
        /// not appear again.
        /// </summary>
        private void actImportLayouts_Click(object sender, EventArgs e)
        {
            BRIRETO.WinForms.Dialogs.ImportLayouts.ShowImportLayouts(LoadConfiguration);
            GlobalConfig.SuggestImportLayout = false;
        }

        /// <summary>
        /// BeginInvoke queues the work on the form's thread. An expired password gets its own
        /// message, and every other reason gets the generic login-failure display. For
        /// AlreadyLoggedIn, the current sessions are also listed when any exist. Connect then
        /// reopens the logon dialog, so the user can retry until a login succeeds or is cancelled.
        /// </summary>
        private void TalriTia_OnLoginFailed(ITalriTia c, LoginFailedEventArgs e)
        {
            this.BeginInvoke(new MethodInvoker(() =>
            {
                if (e.FailReason == FailReason.PasswordExpired)
                {
                    PasswordExpiration.ShowExpiredMessage(CurrentUser);
                }
                else
                {
                    APITools.DisplayLoginFailed(e.FailReason);
                }

                if (e.FailReason == FailReason.AlreadyLoggedIn && Client.Connection.Sessions.GetLoggedInUserSessions().Any())
                {
                    LoggedInUsersDialog.ShowLoggedUsers(true);
                }

                Connect();
            }));
        }

        /// <summary>
        /// Opens the data-feed entitlements page. Login installs this method as
        /// Global.ShowMarketDataPage, and a disconnect swaps it back for the login-first alert.
        /// </summary>
        private static bool ShowMarketDataPage()
        {
            BRIRETO.WinForms.Classes.Tools.OpenLink(UIGlobal.DataFeedEntitlementsUrl);
            return true;
        }

        private void TalriTia_OnDisconnected(ITalriTia c, DisconnectedEventArgs eventArgs)
        {
            Global.ShowMarketDataPage = Global.MarketDataPageLoginFirstAlert;
            // A disconnect by an administrator shows the server's message and returns early, so
            // the strategies disclaimer is not refreshed in that case.
            if (eventArgs.Reason == DisconnectionReason.ByAdmin)
            {
                BRIRETO.WinForms.Dialogs.Messages.MessageDialog.AlertLocalized(FindForm(), eventArgs.Message);
                return;
            }
            RefreshStrategiesDisclaimer();
        }

        /// <summary>
        /// A user with no accounts cannot trade. The user is told, the connection is dropped and
        /// the window is closed, which goes through OnFormClosing.
        /// </summary>
        private void TalriTia_OnLoginCompleted_BeforeAll(ITalriTia c, LoginCompleteEventArgs __)
        {
            if (!Client.Accounts.Get().Any())
            {
                MessageBox.Show(this, Resources.Localize("This user has no accounts. Please call support."));
                ConnectionApi.Disconnect();
                Close();
            }
        }

        private void TalriTia_OnLoginCompleted(ITalriTia client, LoginCompleteEventArgs __)
        {
            // The idle handler removes itself after its first run, so it fires once for each
            // completed login.
            Application.Idle += Application_Idle;
            Global.ShowMarketDataPage = ShowMarketDataPage;
            // this login's entitlements, kept for the panels of the next start (before its login)
            AssetClassConditions.ResetEntitledAssetClasses();
            GlobalConfig.LastEntitledAssetClasses = AssetClassConditions.GetEntitledAssetClasses();
            GlobalConfig.LastEntitledServerStrategies = client.Properties.IsDefined("ServerStrategies");
            GlobalConfig.LastEntitledMarginCalculator = client.Properties.IsDefined("MarginCalculator");
            // True when any account has a post-allocation permission other than None; an empty
            // account list gives false.
            GlobalConfig.LastEntitledPostAllocation = client.Accounts.Get().Any(a => a.PostAllocationPermission != PostAllocationPermission.None);
            actAllowDDE.Visible =  client.Properties.IsDefined("DDE");
            // DDE is enabled only when the session is entitled to it and the stored DDE settings
            // allow it. The check mark and the separator follow that result.
            _dde.Enabled = actAllowDDE.Visible && Storage.Get<DDEConfig>().AllowDDE;
            actAllowDDE.Checked = _dde.Enabled;
            remotingToolStripSeparator.Visible = actAllowDDE.Visible;
            
            // These four checks run after this handler returns, in the queued order, on the form's
            // thread. CheckExpiredPositions returns without doing anything if the connection has
            // dropped by then.
            BeginInvoke(new System.Action(CheckTSStatus));
            BeginInvoke(new System.Action(CheckExpiredPositions));
            BeginInvoke(new System.Action(HideInaccessibleFeatures));
            BeginInvoke(new System.Action(CheckDataFeedEntitlements));

            lbAutoX.Visible = AutoXStub.Available;
            // The server's allocation blocks are loaded first. Locally stored blocks are submitted
            // only if the server has none.
            LoadAllocationBlocks(client.Allocation.Get());
            CheckIfAllocationBlocksLoadedFirstTime();

            // A count above one means other sessions for this user exist besides the current one.
            if (client.Connection.Sessions.GetLoggedInUserSessions().Count > 1 && GlobalConfig.ShowLoggedSessionsOnStartup)
            {
                LoggedInUsersDialog.ShowLoggedUsers(false);
            }
        }

        private void CheckDataFeedEntitlements()
        {
            // actDataFeedEntitlement.Execute is the action the notificator may invoke.
            EntitlementNotificator.Check(actDataFeedEntitlement.Execute);
        }

        /// <summary>
        /// Nothing happens when there is no user, no expiration date, or DateTime.MinValue.
        /// </summary>
        private void CheckPasswordExpiration()
        {
            DateTime? passwordExpirationDate = CurrentUser?.PasswordExpirationDate;
            if (passwordExpirationDate == null || passwordExpirationDate == DateTime.MinValue)
            {
                return;
            }

            // Falls back to 5 days when the property is missing or not an integer.
            int warningDays = Client.Properties.ParseInt("PasswordExpirationWarningDays").IfNone(5);
            // The cast truncates toward zero: 3.9 days gives 3, and an expiry 1.5 days ago gives
            // -1, which still passes the warning test.
            int daysLeft = (int)(passwordExpirationDate.Value - DateTime.UtcNow).TotalDays;
            // Reminds at most once a day. A reminder at 09:00 blocks another one until after 09:00
            // the next day.
            if (daysLeft <= warningDays && GlobalConfig.LastPasswordExpiredReminderTime.AddDays(1) < DateTime.Now)
            {
                GlobalConfig.LastPasswordExpiredReminderTime = DateTime.Now;
                PasswordExpiration.ShowAboutToExpire(CurrentUser, daysLeft);
            }
        }

        private void CheckIfAllocationBlocksLoadedFirstTime()
        {
            // Runs only when the user has wash accounts, the server holds no blocks and the local
            // config has saved blocks. The local list is cleared after submitting, so the blocks
            // move to the server once.
            if (Client.Accounts.Wash.Get().Any() && !Client.Allocation.Get().Any() && GlobalConfig.AllocationBlocks.Items.Any())
            {
                Client.Allocation.SubmitBlocks(AllocationBlocksStorage.Load(GlobalConfig.AllocationBlocks.Items).Select(ui => ui.ToApi()).ToList());
                GlobalConfig.AllocationBlocks.Items.Clear();
            }
        }

        private void HideInaccessibleFeatures()
        {
            ViewManager.Manager.HideInaccessiblePanels();
        }

        private void CheckExpiredPositions()
        {
            if (!ConnectionApi.IsConnected)
            {
                return;
            }

            // Keeps futures and options with a nonzero net volume whose expiration is within
            // RollWarningDays, including contracts already past expiry. Short options (net below
            // 0) are kept only when OfferRollShortOptions is set. With 5 warning days, a long
            // future expiring in 4.2 days is kept, and a short option is dropped while the flag is
            // off.
            var futPosExpList = Client.Accounts.Get()
                .SelectMany(account => account.AvgPositions.Values).Where(position => (GetContractKind(position).IsFuture() || GetContractKind(position).IsOption())
                        && (GlobalConfig.OfferRollShortOptions || !GetContractKind(position).IsOption() || position.Net.Volume >= 0)
                        && position.Net.Volume != 0
                        && ((position.Contract.ExpirationDate - DateTime.Now).TotalDays <= GlobalConfig.RollWarningDays)).ToList();

            // Builds a list such as "SYM(acct), SYM2(acct2)".
            var sMsg = string.Empty;
            futPosExpList.ForEach(position =>
            {
                if (sMsg != string.Empty) sMsg += ", ";
                sMsg += position.Contract.Symbol + "(" + position.Account.Spec + ")";
            });

            if (sMsg != string.Empty)
            {
                // Cuts the list to its first 1000 characters and adds the localized " etc.".
                if (sMsg.Length > 1000)
                    sMsg = sMsg.Substring(0, 1000) + Resources.Localize(" etc.");

                if (BRIRETO.WinForms.Dialogs.Messages.MessageDialog.Confirm(FindForm(),
                    Resources.Localize(
                        "One or more positions ({0})  will be expired soon. Do you want to roll these positions?", sMsg),
                    Resources.Localize("Roll"), true))
                {
                    // Rolls every listed position, not only the ones shown in the truncated text.
                    Hub.Instance.Roll(futPosExpList.Select(position => new OrdinaryPositionWrapper(position)).Cast<IPositionWrapper>().ToList());
                }
            }
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            // Unhooks before doing anything else, so reentrant idle events cannot repeat the
            // checks.
            Application.Idle -= Application_Idle;
            _checkPasswordExpiration.Check(Client, BRIRETO.Clients.WinForms.Classes.Global.Global.GlobalConfig);
            // The quick-start page opens only when the stored flag is set and branding supplies a
            // URL.
            if (BRIRETO.Clients.WinForms.Classes.Global.Global.GlobalConfig.OpenQuickStart_3_5_12 && !string.IsNullOrEmpty(BRIRETO.Clients.WinForms.Classes.Global.Global.Labeling.QuickStartUrl))
            {
                Focus();
                actQuickStart.Execute();
            }
            RefreshStrategiesDisclaimer();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Another handler may already have cancelled the close, in which case nothing is torn
            // down.
            if (e.Cancel) return;
            // An Application.Exit call disconnects without asking. Any other close asks for
            // confirmation while connected, and refusing keeps the window open.
            if (e.CloseReason == CloseReason.ApplicationExitCall)
            {
                ConnectionApi.Disconnect();
            }
            else
            {
                e.Cancel = !Disconnect();
            } 
            
            if (e.Cancel) return;
            // The docking views shut down before the configuration is saved.
            ViewManager.Manager.Shutdown();

            SaveConfiguration(true);

            ConnectionApi.LoginCompleted -= TalriTia_OnLoginCompleted;
            Client.Logging.ErrorOccurred -= TalriTia_OnErrorOccurred;
            Client.Traders.TraderError -= TalriTia_OnTraderError;
            ConnectionApi.Disconnected -= TalriTia_OnDisconnected;

            AutoXStub.State.PropertyChanged -= TS_ActivationChanged;

            StrategyManager.Instance.ExecutionSideConfirmed -= StrategyManagerExecutionSideConfirmed;
        }

        private void LoadConfiguration()
        {
            // Default load: the primary and alternative storage files, with saved configurations
            // allowed as a fallback.
            LoadConfiguration(Config.Instance.StorageFilename, Config.Instance.AlternativeStorageFilename, trySavedConfigurations: true);
        }

        private void LoadConfiguration(string filename)
        {
            // Loads a single file with no alternative and no saved-configuration fallback.
            LoadConfiguration(filename, null, trySavedConfigurations: false);
        }

        private void LoadConfiguration(string primaryFile, string secondaryFile, bool trySavedConfigurations)
        {
            // Loads the settings under a wait cursor, then writes them straight to the versioned
            // config file. After that it asks ConfigurationLoader to delete the versioned configs
            // it treats as higher than the current one.
            using (new WaitCursor())
            {
                ConfigurationLoader.Load(primaryFile, secondaryFile, trySavedConfigurations, Storage, Config.Instance.VersionedConfigFolder, Config.Instance.VersionedConfigFile, () => ManifestResourceHelper.DefaultXml);
                SaveConfiguration(Config.Instance.VersionedConfigFile);
                ConfigurationLoader.DeleteHigherConfigs(Config.Instance.VersionedConfigFolder, Config.Instance.VersionedConfigFile);
            }
            GlobalConfig.AfterStorageLoad();
            // the loaded settings bring their own price alert list (a load that kept the list keeps one hook)
            GlobalConfig.PriceAlerts.AlertTriggered -= _simpleEventManager.OnPriceAlertTriggered;
            GlobalConfig.PriceAlerts.AlertTriggered += _simpleEventManager.OnPriceAlertTriggered;

            BRIRETO.WinForms.Classes.ShortcutManager.Instance.ReadShortcuts("Main", this.actionList);

            // Restores the status bar's date format from the loaded settings.
            ShouldShowFullDate = Storage.Get<StatusBarSettings>().FullDate;
        }

        /// <summary>
        /// When closing with save-at-close turned off, CheckChangeWorkspace is called first. If
        /// saving the workspace throws, the error is shown only when not closing. In both cases the
        /// return skips writing the storage file.
        /// </summary>
        private void SaveConfiguration(bool close = false)
        {
            try
            {
                if (close && !GlobalConfig.WorkspacesSaveAtClose)
                {
                    WorkspaceHandlers.Instance.CheckChangeWorkspace(Config.Instance.StorageFilename, Config.Instance.AlternativeStorageFilename);
                }
                WorkspaceHandlers.Instance.SaveWorkspace(false);
            }
            catch (Exception ex)
            {
                if (!close)
                {
                    HandleSaveError(ex);
                }
                return;
            }

            SaveConfiguration(Config.Instance.StorageFilename);
        }

        private void SaveConfiguration(string filename)
        {
            var formStorage = Storage.Get<FormStorage>();
            // When the window is maximized or minimized, RestoreBounds holds the normal-size
            // rectangle, which is what gets stored.
            formStorage.Bounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
            formStorage.WindowState = WindowState;

            // Only writing the storage file is guarded; the bounds above are assigned before the
            // try.
            try
            {
                Storage.Get<StatusBarSettings>().FullDate = ShouldShowFullDate;
                Storage.Save(filename);
            }
            catch (Exception ex)
            {
                HandleSaveError(ex);
            }
        }

        /// <summary>
        /// Logs the message together with the exception, then shows a warning box titled with the
        /// app name.
        /// </summary>
        private void HandleSaveError(Exception ex)
        {
            var message = Resources.Localize("Can't save configuration file.\r") + Resources.Localize(ConfigAccessErrorSuffix);
            Log.WriteLine(Severity.Error, "{0}\r{1}", message, ex);
            MessageBox.Show(this, message, Resources.Localize(Labeling.AppTitle), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Resets the login settings and shows a modal logon dialog that is disposed after use. OK
        /// marks the status bar and the shared docking state as Connecting. Cancel leaves both
        /// unchanged.
        /// </summary>
        public void Connect()
        {
            LoginSettings.Reset();
            using (var logonDialog = new LogonDialog(_reconnecter) { Owner = this })
            {
                if (logonDialog.ShowDialog() == DialogResult.OK)
                    {
                        connectionStatus1.SetConnecting();
                        BRIRETO.WinForms.Docking.DockForm.ConnectionState.Value = BRIRETO.WinForms.Docking.ConnectionState.Connecting;
                    }
            }
        }

        /// <summary>
        /// Returns true without a dialog when not connected; otherwise returns the answer from the
        /// exit confirmation. ConnectionApi.Disconnect is called whenever the result is true.
        /// OnFormClosing uses the result to decide whether to cancel.
        /// </summary>
        private bool Disconnect()
        {
            bool ok = !ConnectionApi.IsConnected || ExitConfirmationDialog.OK();
            if (ok)
            {
                ConnectionApi.Disconnect();
            }

            return ok;
        }

        private void actExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void actLogon_Click(object sender, EventArgs e)
        {
            Connect();
        }

        private void actLogoff_Click(object sender, EventArgs e)
        {
            Disconnect();
        }

        private void actSelectAccount_CaseClick(BRIRETO.WinForms.ActionList.Action sender, object Case)
        {
            // The case is read with "as", so a case that is not an IAccountOrBlock reaches
            // MultiAssetAccountOrBlock.Get as null.
            Hub.Accounts.SelectedMultiAssetAob.Value = MultiAssetAccountOrBlock.Get(Case as IAccountOrBlock);
        }

        /// <summary>
        /// Recomputes every action's state from the connection, the selected account, GlobalConfig
        /// and the completed-orders panel.
        /// </summary>
        private void actionList_Update(object sender, EventArgs e)
        {
            var isConnected = ConnectionApi.IsConnected;

            // Logon needs a closed connection, while logoff also works during connecting.
            actLogon.Enabled = ConnectionApi.IsClosed;
            actLogoff.Enabled = isConnected || ConnectionApi.IsConnecting;

            actAllowDDE.Enabled = isConnected;
            actEconomicCalendar.Enabled = isConnected;

            actSelectAccount.Enabled = actSelectAccount2.Enabled = isConnected;

            actSelectAccount.SelectedCase = Hub.Accounts.SelectedMultiAssetAob.Value;
            actSelectAccount2.SelectedCase = Hub.Accounts.SelectedMultiAssetAob.Value;

            // Enabled when daily-loss configs exist, or when the selected multi-asset entry has a
            // first item with a non-null account. A null selection or a missing First both give
            // false.
            actDailyLossLimit.Enabled = GlobalConfig.DailyLossConfigs.Any() || Optional(Hub.Accounts.SelectedMultiAssetAob.Value)
                .Bind(maAob => maAob.First).Bind(aob => Optional(aob.Account)).IsSome;

            // Shows "?" when no account is selected.
            var name = actSelectAccount.SelectedCase == null ? "?" : MultiassetAccountToString((IMultiAssetAccountOrBlock)actSelectAccount.SelectedCase);
            actSelectAccount.Text = Resources.Localize("&Account: {0}", name);

            actClearAfterSubmit.Checked = GlobalConfig.ClearOrder;

            actConfNewOrder.Checked = GlobalConfig.Alerts.ConfirmationOrder;
            actConfModifyOrder.Checked = GlobalConfig.Alerts.ConfirmationModify;
            actConfCancelOrder.Checked = GlobalConfig.Alerts.CancelOrder;
            actConfExitMkt.Checked = GlobalConfig.Alerts.ExitAtMkt;
            actConfClearTurbo.Checked = GlobalConfig.Alerts.ConfirmationClearTurbo;
            actNotifyNewFill.Checked = GlobalConfig.AlertPresentations[EventType.FillReceived].Level == PresentationLevel.PopupMessage;
            // Checked when either modify failures or cancel failures pop up a message.
            actNotifyCmdFailed.Checked =
                GlobalConfig.AlertPresentations[EventType.ModifyFailed].Level ==
                PresentationLevel.PopupMessage ||
                GlobalConfig.AlertPresentations[EventType.CancelFailed].Level ==
                PresentationLevel.PopupMessage;
            actVisibleOrdersOnly.Checked = GlobalConfig.Alerts.VisibleOrdersOnlyNotification;

            actOrderDefaults.Enabled = isConnected;

            var completedOrderListPanel = CompletedOrderListPanel;
            // Without the completed-orders panel, both actions are disabled, and their check marks
            // keep their last values.
            if (completedOrderListPanel != null)
            {
                actShowCancelled.Enabled = completedOrderListPanel.actCancelledOrders.Enabled;
                actShowCancelled.Checked = completedOrderListPanel.actCancelledOrders.Checked;
                actShowRejected.Enabled = completedOrderListPanel.actRejectedOrders.Enabled;
                actShowRejected.Checked = completedOrderListPanel.actRejectedOrders.Checked;
            }
            else
            {
                actShowCancelled.Enabled = actShowRejected.Enabled = false;
            }

            // The allocation-block menu appears only when the user has wash accounts.
            allocationBlocksToolStripSeparator.Visible = allocationBlocksToolStripMenuItem.Visible =
                Client.Accounts.Wash.Get().Any();
            actAllocBlockManager.Enabled = isConnected;
            actExportABs.Enabled = isConnected;
            actImportABs.Enabled = isConnected;

            actNewCharts.Enabled = ChartStub.ChartsEnabled;
            actResendABOrders.Checked = GlobalConfig.SuggestToRecreateBlock;
            actCurSessions.Enabled = isConnected;

            actChangePassword.Visible = PasswordExpiration.IsChangePasswordPageAvailable();

            actGlobalCrosshair.Checked = GlobalConfig.ForceGlobalCrosshair;

            // These flags are the stored entitlements. Before any login they still hold the values
            // saved at the previous login.
            actHypoMarginCalculator.Visible = actMarginCalculator.Visible = BRIRETO.Clients.WinForms.Classes.Global.Global.GlobalConfig.LastEntitledMarginCalculator;
            actStrategyManager.Visible = BRIRETO.Clients.WinForms.Classes.Global.Global.GlobalConfig.LastEntitledServerStrategies;
            actOptionsOrder.Visible = CustomCompoundOrderPanelAttribute.IsAccessible();
            actDataFeedEntitlement.Visible = true;

            actSaveAtClose.Checked = GlobalConfig.WorkspacesSaveAtClose;
            actCloseChartConfirmation.Checked = GlobalConfig.Alerts.ConfirmationSaveChartTemplate;
            actUseInterpolatedVolatility.Checked = GlobalConfig.UseInterpolatedVolatility;
            actClientSideVolatility.Checked = GlobalConfig.OptionVolatilitySource == OptionVolatilitySource.Client;
            actServerSideVolatility.Checked = GlobalConfig.OptionVolatilitySource == OptionVolatilitySource.Server;
        }
    }
}
