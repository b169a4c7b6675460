/*
 * Trading-related behaviour of the chart panel: it moves settings between the toolbar controls and
 * TradingChartConfig, subscribes to connection, price, position, contract, bar and tick events
 * when shown, and removes those subscriptions when hidden. Incoming events feed a few shared
 * paths: ContractLoaded reloads strategies, sources, indicators and enable state, and
 * UpdateEnabled and UpdateTradeActions decide which actions are usable. Bar and tick handlers
 * share _lastPriceTime and _playNewBarSoundCalled so that a new-bar sound plays once per newer
 * timestamp. Static helpers pick a contract and open or reuse a chart popup, and the axis
 * formatter turns a price into a PnL label for the current position.
 */
using BRIRETO.Clients.WinForms.Classes.Global;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.Api.Subscriptions.Ticks;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.Charts.Controls.Chart;
using BRIRETO.Clients.Charts.Custom.Strategy;
using BRIRETO.Clients.Charts.Dialogs;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Classes.Strategy.Management;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.Docking.ToolStrips;
using LanguageExt;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api;
using BRIRETO.Clients.Charts.TradeMode;
using Action = System.Action;
using ToolStrip = BRIRETO.WinForms.Docking.ToolStrips.ToolStrip;

namespace BRIRETO.Clients.Charts.Panels
{
    partial class ChartPanel
    {
        #region Toolbar loading

        /// <summary>
        /// With true, copies the toolbar state (strategy name, its checked state, default quantity)
        /// into TradingChartConfig; with false, pushes the stored config back into the toolbar and
        /// the strategy host.
        /// </summary>
        private void UpdateTradingConfig(bool bConfig)
        {
            if (bConfig)
            {
                // A strategy name is stored only while a custom strategy is loaded; a missing
                // selected case or item also yields an empty string.
                if (_strategyUiHost.CustomStrategy != null)
                    TradingChartConfig.UsedStrategy = (actStrategy.SelectedCase as StrategyPair)?.Item?.ToString() ?? string.Empty;
                else
                    TradingChartConfig.UsedStrategy = string.Empty;
                TradingChartConfig.CheckedStrategy = actStrategy.Checked;
                TradingChartConfig.DefaultQuantity = tsQtyEditor.Value;
            }
            else
            {
                // The stored quantity is clamped to the editor range, e.g. -3 becomes 0 and 250
                // with Maximum 100 becomes 100.
                tsQtyEditor.Value = Math.Min(Math.Max(TradingChartConfig.DefaultQuantity, 0), tsQtyEditor.Maximum);
                _strategyUiHost.SetStrategy(TradingChartConfig.UsedStrategy, TradingChartConfig.CheckedStrategy);
            }
        }

        /// <summary>
        /// Docked and floating tool strips merged into one list and ordered by the fixed name list
        /// below; the list is built when enumeration starts.
        /// </summary>
        IEnumerable<ToolStrip> Toolbars
        {
            get
            {
                string[] sorting = { "File", "View", "Trade Mode", "Insert", "Preferences", "Toolbox", "Standard" };
                List<ToolStrip> toolBars = new List<ToolStrip>(DockContainer.ToolStrips);
                toolBars.AddRange(DockContainer.FloatingToolStrips);
                toolBars.Sort((t1, t2) =>
                {
                    int i1 = Array.IndexOf(sorting, t1.Text);
                    int i2 = Array.IndexOf(sorting, t2.Text);
                    // Names not in the list get rank sorting.Length, which places them after all
                    // known ones: "Toolbox" has rank 5, an unlisted strip gets 7. Unlisted strips
                    // compare equal, and List.Sort is not stable, so their relative order is not
                    // fixed.
                    if (i1 == -1) { i1 = sorting.Length; }
                    if (i2 == -1) { i2 = sorting.Length; }
                    return Math.Sign(i1 - i2);
                });
                foreach (ToolStrip toolBar in toolBars)
                {
                    yield return toolBar;
                }
            }
        }

        #endregion

        /// <summary>
        /// Aligns the master series timeframe with the saved state and runs the login path at once
        /// if already connected, because the LoginCompleted handler is only attached in
        /// OnShow_TradingRelated and an earlier login would otherwise go unhandled.
        /// </summary>
        private void OnLoad_TradingRelated()
        {
            if (Profile.MasterSeries != null)
                Profile.MasterSeries.CurrentTimeframe = State.Timeframe;
            TradingChartConfig.Changed += TradingChartConfig_Changed;
            ToolsVisible = false;
            if (ConnectionApi.IsConnected) OnLoginComplete();
            // The toolbar selector lists every strip, ordered as in Toolbars, and starts with
            // nothing selected.
            actToolbars.Cases = Toolbars;
            actToolbars.SelectedCase = null;
        }

        /// <summary>
        /// Each subscription made here has a matching removal in OnHide_TradingRelated; a new one
        /// added here needs its removal there too, or a re-shown panel would receive the event
        /// twice.
        /// </summary>
        private void OnShow_TradingRelated()
        {
            base.OnShow();
            ConnectionApi.LoginCompleted += TalriTia_OnLoginCompleted;
            ConnectionApi.Disconnected += TalriTia_OnDisconnected;
            Client.Subscriptions.Price.PriceChanged += TalriTia_OnPriceChanged;
            Client.Accounts.AvgPositionChanged += TalriTia_OnAvgPositionChanged;
            Client.Contracts.ContractsChanged += TalriTia_OnContractsChanged;
            Client.Subscriptions.Bars.BarsReceived += TalriTia_OnBarsReceived;
            Client.Subscriptions.Ticks.TicksReceived += TalriTia_OnTicksReceived;
            DataHub.Instance.ReadyToUse += Instance_ReadyToUse;
            Hub.Accounts.AllocationBlocks.PropertyChanged += AllocationBlocksPropertyChanged;
            ViewManager.Manager.ViewAdded += Manager_ViewAdded;
            ViewManager.Manager.ViewRemoved += Manager_ViewRemoved;
            Hub.Instance.SelectedContract.PropertyChanged += SelectedContract_Changed;
            ChartControl.KeyPress += ChartControl_KeyPress;
            RefreshRecentCharts();
            // Restores the PnL display mode selector from the panel's DOM options.
            actPnlMode.SelectedCase = DomOptions.PnLShowMode;
            _tracingService?.Reload();
            UpdateStrategyHost();
        }

        /// <summary>
        /// Reloads only when the contract that became ready is used by one of the profile's
        /// sources.
        /// </summary>
        private void Instance_ReadyToUse(ContractInfo ci)
        {
            if (Profile.Sources.Any(hts => ci == hts.ContractInfo))
                ContractLoaded();
        }

        /// <summary>
        /// Price changes from any contract lead to a full repaint, but only while the bid/ask line
        /// is shown; otherwise they are ignored here.
        /// </summary>
        private void TalriTia_OnPriceChanged(ITalriTia a, PriceChangedEventArgs __)
        {
            var chart = ChartControl;
            if (chart == null)
                return;
            var profile = Profile;
            if (profile != null)
            {
                if (profile.BidAskVisible)
                {
                    chart.InvalidateAll(); //bid/ask line
                }
            }
        }

        /// <summary>
        /// A subscription belongs to this chart when its symbol matches the master series and the
        /// timeframe built from it equals the panel's current timeframe.
        /// </summary>
        bool ValidateSubscriptionResponse(ISubscription subscription)
        {
            return subscription.Contract.Symbol == Profile.MasterSeries.Symbol
                && Timeframe.Create(subscription) == State.Timeframe;
        }

        /// <summary>
        /// Ticks trigger the new-bar sound only for this chart's subscription and only when the
        /// newest tick is later than _lastPriceTime, which the bar handler also advances; empty
        /// batches are ignored.
        /// </summary>
        void TalriTia_OnTicksReceived(ITalriTia a, TicksReceivedEventArgs e)
        {
            if (IgnoreNewBarAlert || !ValidateSubscriptionResponse(e.Subscription))
                return;
            if (!e.Ticks.Any())
                return;
            // E.g. with _lastPriceTime at t=5, a batch ending at t=7 plays the sound and stores 7;
            // a later batch ending at t=6 does nothing.
            if (e.Ticks.Last().Timestamp > _lastPriceTime)
            {
                PostNewBarSound();
                _lastPriceTime = e.Ticks.Last().Timestamp;
            }
        }

        /// <summary>
        /// Coalesces sound requests: the flag stays set until the UI thread runs ExecuteNewBarSound
        /// through BeginInvoke, so several events arriving before then queue a single sound.
        /// </summary>
        private void PostNewBarSound()
        {
            if (!_playNewBarSoundCalled)
            {
                _playNewBarSoundCalled = true;
                BeginInvoke(new Action(ExecuteNewBarSound));
            }
        }

        private void ExecuteNewBarSound()
        {
            Hub.PlaySound("New Bar");
            // Clearing the flag after playing lets the next newer timestamp queue another sound.
            _playNewBarSoundCalled = false;
        }

        /// <summary>
        /// Bars use the open timestamp of the last bar for the same newer-than check as ticks.
        /// </summary>
        private void TalriTia_OnBarsReceived(ITalriTia a, BarsReceivedEventArgs e)
        {
            if (!IgnoreNewBarAlert && ValidateSubscriptionResponse(e.Subscription))
            {
                if (e.Bars.Any())
                {
                    var bar = e.Bars.Last();
                    if (bar.OpenTimestamp > _lastPriceTime)
                    {
                        PostNewBarSound();
                        _lastPriceTime = bar.OpenTimestamp;
                    }
                }
            }
            // Separate from the alert check: while the progress timer runs and the bars are this
            // chart's, stopping and starting it restarts its countdown at a 1 s interval. The
            // null-conditional access skips this when there is no profile or master series.
            if (e.Subscription.Contract.Symbol == Profile?.MasterSeries?.Symbol && timerProgress.Enabled && Timeframe.Create(e.Subscription) == State.Timeframe)
            {
                timerProgress.Stop();
                timerProgress.Interval = 1000;
                timerProgress.Start();
            }
        }

        /// <summary>
        /// Lists every open chart panel with this one selected; rebuilt on each view add and
        /// remove.
        /// </summary>
        private void RefreshRecentCharts()
        {
            actRecentCharts.Cases =
                ViewManager.Manager.GetPanels<ChartPanel>();
            actRecentCharts.SelectedCase = this;
        }

        void Manager_ViewAdded(BasePanel panel)
        {
            RefreshRecentCharts();
        }

        void Manager_ViewRemoved(BasePanel panel)
        {
            RefreshRecentCharts();
        }

        /// <summary>
        /// Refreshes the position only when the event's account is this chart's account or a member
        /// of its allocation block, and the position's contract ID equals the chart contract's ID.
        /// </summary>
        void TalriTia_OnAvgPositionChanged(ITalriTia a, PositionChangedEventArgs e)
        {
            if (AccountOrBlock == null)
                return;

            bool inSameAccount = e.Account.ID == AccountOrBlock?.Account?.ID;
            // A null allocation block becomes None and so counts as not contained.
            bool inSameAB = Prelude.Optional(AccountOrBlock.AllocationBlock).Map(block => block.Items.ContainsKey(e.Account.ID)).IfNone(false);
            if (inSameAccount || inSameAB)
            {
                if (Contract != null && e.ContractPosition.PositionContract.ID == Contract.ID)
                {
                    UpdatePosition();
                }
            }
        }

        /// <summary>
        /// Price-axis label showing the PnL the current position would have at the given price;
        /// empty when there is no contract, account, position, or when net volume is zero.
        /// </summary>
        private string chart_AxisPnLFormatter(double price)
        {
            if (Contract == null || AccountOrBlock == null)
                return string.Empty;

            IPositionWrapper p = AccountOrBlock.AvgPositions.GetPosition(Contract.PositionContract);
            if (p == null)
                return string.Empty;
            VolPrice avgPos = p.Net;
            if (avgPos.Volume == 0)
                return string.Empty;

            // Volume used is the smaller of the position size and the editor quantity (at least
            // 1). E.g. long 5 at 100, editor 2, contract size 50, price 102: 2*2*50*+1 = 200.
            // Short 3, editor 0: 1*2*50*-1 = -100.
            double pnL = (Math.Min(Math.Abs(avgPos.Volume), Math.Max(1, Math.Abs(tsQtyEditor.Value))) * (price - avgPos.Price) * p.ContractSize) * Math.Sign(avgPos.Volume);
            // Without currency PnL the value is converted from contract currency to the account
            // base currency by the ratio of their current prices, and open commissions are
            // subtracted.
            if (!DomOptions.CurrencyPnL)
            {
                pnL = ((pnL * Contract.Currency.CurrentPrice / AccountOrBlock.BaseCurrency.CurrentPrice) - p.OpenCommissions);
            }

            string result;
            // A non-default contract currency keeps its own name in currency mode; otherwise a
            // dollar format is used, and negatives are bracketed, e.g. -100 gives "($100.00)".
            if (DomOptions.CurrencyPnL && !Contract.Currency.IsDefault)
                result = Math.Abs(pnL).ToString("#,0.00") + " " + Contract.Currency.Name;
            else
                result = Math.Abs(pnL).ToString("$#,0.00");
            if (pnL < 0)
                result = "(" + result + ")";
            return result;
        }

        /// <summary>
        /// If the chart's allocation block no longer exists by name, the panel switches to the
        /// first account the client returns, which may be null.
        /// </summary>
        void AllocationBlocksPropertyChanged(IReadOnlyList<IAllocationBlock> allocationBlocks)
        {
            if (AccountOrBlock?.AllocationBlock != null)
            {
                if (!allocationBlocks.Any(ab => ab.Name == AccountOrBlock.AllocationBlock.Name))
                {
                    AccountOrBlock = new AccountOrBlock(Client.Accounts.Get().FirstOrDefault());
                }
                else
                {
                    // Assigning null and then the same value passes the setter two changes, so
                    // whatever it does on a change runs even though the value ends up the same.
                    var aob = AccountOrBlock;
                    AccountOrBlock = null;
                    AccountOrBlock = aob;
                }
            }
            // The account list is rebuilt in every case, including when the panel has no
            // allocation block.
            actAccount.Cases = AvailableAccountsSeparated;
        }

        /// <summary>
        /// On disconnect the panel leaves trading mode and resets the master series contract info.
        /// </summary>
        void TalriTia_OnDisconnected(ITalriTia a, DisconnectedEventArgs __)
        {
            TradingMode = false;
            Profile?.MasterSeries?.ResetContractInfo();
        }

        private bool IsDefined(string name)
        {
            return Client.Properties.IsDefined(name);
        }

        void TalriTia_OnLoginCompleted(ITalriTia a, LoginCompleteEventArgs __)
        {
            OnLoginComplete();
        }

        /// <summary>
        /// Runs after login, or from OnLoad when already connected: enables indicator categories
        /// from server-defined properties, refreshes indicators, caps the quantity editor at the
        /// hub's maximum order quantity (a negative maximum becomes 0), then reloads the contract
        /// and resolves sources.
        /// </summary>
        private void OnLoginComplete()
        {
            IndicatorCategories.CustomIndicatorEnabled = IsDefined("Custom Indicators") || IsDefined("3rd Party Indicators");
            ChartConfig.Instance.LastNTScript = IsDefined("NTScript");
            _cleanupIndicators.Cleanup();
            RefreshIndicators();
            UpdateEnabled();

            if (tsQtyEditor.IsValid)
                tsQtyEditor.Maximum = Math.Max(Hub.Instance.MaxOrderQty, 0);
            // Clears the backing field directly, so the AccountOrBlock setter is not run.
            _accountOrBlock = null;
            ContractLoaded();

            // resolve the whole project
            foreach (var source in Profile.Sources)
            {
                if (source.ContractInfo == null)
                {
                    var _source = source;
                    // The callback checks IsDisposed because it may run after the panel is closed.
                    Hub.Lookup.ResolveContract(source.Symbol, source.BaseSymbol, (contract) =>
                    {
                        if (IsDisposed)
                            return;
                        if (contract != null)
                        {
                            // resolved -> use ContractInfo
                            _source.ContractInfo = DataHub.Instance[contract];
                            // Resolved sources get their ContractInfo from DataHub; ContractLoaded
                            // runs only while ShowStatus is set.
                            if (ShowStatus) ContractLoaded();
                        }
                        else if (_source.ContractInfo == null && Hub.Instance.SelectedContract.Value != null)
                        {
                            // not resolved but we were able to use current selected contract -> continue with proper presumption
                            _source.ContractInfo = DataHub.Instance[Hub.Instance.SelectedContract.Value];
                        }
                    });
                }
            }
            Profile?.CheckLicenses();
        }

        /// <summary>
        /// Shared reload path used by login, ReadyToUse, contract changes and resolve callbacks;
        /// the strategy host gets the contract and reloads before sources, indicators, enable state
        /// and tracing.
        /// </summary>
        void ContractLoaded()
        {
            _strategyUiHost.Contract = Contract;
            _strategyUiHost.ReloadStrategies();

            ReloadSources();
            RefreshIndicators();
            UpdateEnabled();
            _tracingService.Reload();
        }

        private void TalriTia_OnContractsChanged(ITalriTia a, ContractsChangedEventArgs e)
        {
            OnContractsChanged(e.BaseContract);
        }

        /// <summary>
        /// A null baseContract is treated as a general change.
        /// </summary>
        private void OnContractsChanged(IBaseContract baseContract)
        {
            bool updated = false;
            bool hasContract = Contract != null && Client.Contracts.Get(Contract.Symbol) != null;
            foreach (var chartSource in Profile.Sources)
            {
                // A source's main series is cleared when a general change arrives while the chart
                // contract still exists on the client, or when its contract info is no longer
                // available; sources without ContractInfo are skipped.
                if (((baseContract == null) && hasContract) || !chartSource.IsContractInfoAvailable)
                {
                    if (chartSource.ContractInfo != null)
                    {
                        updated = true;
                        chartSource.MainSeries.Clear(); // releases the object
                    }
                }
            }

            // Reloads if anything was cleared, or if the change concerns the chart contract: a
            // general change while it exists, or a base contract whose symbol equals the chart
            // contract's base symbol.
            if (updated || (Contract != null && ((baseContract == null && hasContract) || (baseContract != null && Contract.BaseContract.Symbol == baseContract.Symbol))))
                ContractLoaded();
        }

        /// <summary>
        /// Refreshes the account selector and the volume and histogram actions from the asset-class
        /// policy of the current contract.
        /// </summary>
        private void UpdateEnabled()
        {
            actAccount.Cases = AvailableAccountsSeparated;
            actAccount.SelectedCase = AccountOrBlock;

            actHistogram.Enabled = actVolume.Enabled = AssetClassConditions.GetPolicy(Contract).VolumeCharts;
            // After these two lines actVolume follows the VolumeCharts policy and actHistogram
            // follows the Histogram policy.
            actHistogram.Enabled = AssetClassConditions.GetPolicy(Contract).Histogram;
            // A disabled but checked histogram is switched off through its click handler, called
            // with null arguments.
            if (!actHistogram.Enabled && actHistogram.Checked)
                actHistogram_Click(null, null);
        }

        /// <summary>
        /// Mirrors OnShow_TradingRelated, then stops tracing, leaves trading mode and updates the
        /// strategy host before the base hide.
        /// </summary>
        private void OnHide_TradingRelated()
        {
            ViewManager.Manager.ViewAdded -= Manager_ViewAdded;
            ViewManager.Manager.ViewRemoved -= Manager_ViewRemoved;
            Client.Contracts.ContractsChanged -= TalriTia_OnContractsChanged;
            Client.Subscriptions.Price.PriceChanged -= TalriTia_OnPriceChanged;
            Client.Accounts.AvgPositionChanged -= TalriTia_OnAvgPositionChanged;
            Client.Subscriptions.Bars.BarsReceived -= TalriTia_OnBarsReceived;
            Client.Subscriptions.Ticks.TicksReceived -= TalriTia_OnTicksReceived;
            ConnectionApi.Disconnected -= TalriTia_OnDisconnected;
            ConnectionApi.LoginCompleted -= TalriTia_OnLoginCompleted;
            DataHub.Instance.ReadyToUse -= Instance_ReadyToUse;
            Hub.Accounts.AllocationBlocks.PropertyChanged -= AllocationBlocksPropertyChanged;
            Hub.Instance.SelectedContract.PropertyChanged -= SelectedContract_Changed;
            _tracingService?.Stop();
            TradingMode = false;
            ChartControl.KeyPress -= ChartControl_KeyPress;
            UpdateStrategyHost();
            base.OnHide();
        }

        /// <summary>
        /// Letters, digits and punctuation other than '+' and '-' open the floating symbol selector
        /// seeded with the typed character; the key is marked handled even if no contract is
        /// chosen. Other keys, zoom keys included, are left unhandled for the chart.
        /// </summary>
        private void ChartControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!IsZoomChar(e.KeyChar) && (char.IsPunctuation(e.KeyChar) || char.IsLetterOrDigit(e.KeyChar)))
            {
                IContract contract = FloatingSymbolSelector.GetContract(e.KeyChar.ToString());
                if (contract != null)
                    Contract = contract;
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        bool IsZoomChar(char ch)
        {
            return ch == '-' || ch == '+';
        }

        /// <summary>
        /// While linked to quotes, the chart follows the global selected contract, but only when it
        /// passes the updatable-contract filter.
        /// </summary>
        void SelectedContract_Changed(IContract value)
        {
            if (LinkToQuotes && value != null && Singleton<ContractUpdatableFilter>.Instance.Test(value))
            {
                DomOptions.Set(DomOptions, true);
                Contract = value;
                SetOptions(GetOptions(value.Symbol, true, value.ExpirationDate));
            }
        }

        private void InitializeAnnotationProviders()
        {
            foreach (var provider in AutoAnnotationStorage.Create())
                ChartControl.Add(provider);
        }

        private static IContract SelectContractNew()
        {
            return MarketSelectionDialog.SelectContract(ContractUpdatableFilter.CreateServerCriteria());
        }

        /// <summary>
        /// If the criteria-based call throws MissingMethodException, the parameterless dialog is
        /// used instead.
        /// </summary>
        static IContract SelectContract()
        {
            try
            {
                return SelectContractNew();
            }
            catch (MissingMethodException)
            {
                return MarketSelectionDialog.SelectContract();
            }
        }

        /// <summary>
        /// Opens a chart popup for a contract, loading DOM options for its symbol when none are
        /// given.
        /// </summary>
        public static DockForm CreatePopup(IContract contract, DomOptions domOptions)
        {
            if (domOptions == null)
                domOptions = GetOptions(contract.Symbol, true, contract.ExpirationDate);

            ChartPanel pViz = FindPanel(contract, true);
            ChartPanel result = null;
            // If no panel is found by the first lookup, or the one found is off screen, the second
            // lookup is tried; when the first panel is on screen, result stays null and a new or
            // recovered panel is used with that panel's timeframe.
            if (pViz == null || !ViewManager.IsOnScreen(pViz))
                result = FindPanel(contract, false);
            if (result == null)
            {
                // A panel saved in the previous layout under the symbol is preferred over creating
                // one.
                result = RecoverPanel(contract) ?? CreatePanel(contract, domOptions); // previous layout
                if (pViz != null)
                    result.State.Timeframe = pViz.State.Timeframe;
            }

            result.Contract = contract;
            result.DomOptions = domOptions;

            // The startup account comes from the multi-asset selection for the contract's asset
            // class, when one exists.
            Hub.Accounts.SelectedMultiAssetAob.Value.GetAob(AssetClassConditions.GetAssetClass(contract))
                .IfSome(aob => domOptions.StartupAccount = aob.Spec);
            return ViewManager.Manager.CreateContainer(result).Popup(true);
        }

        private static ChartPanel RecoverPanel(IContract contract)
        {
            return ViewManager.Manager.RecoverPanel<ChartPanel>(contract.Symbol);
        }

        /// <summary>
        /// Three levels gate the actions: connected with charts enabled; a tradable contract with
        /// resolved info; and trading ready in trade mode.
        /// </summary>
        private void UpdateTradeActions()
        {
            bool bConnected = ConnectionApi.IsConnected && ChartStub.ChartsEnabled;

            actAddContract.Enabled = actChangeContract.Enabled =
                bConnected;
            bool bTradingContract = bConnected && Profile.MasterSeries?.ContractInfo != null &&
                                    AssetClassConditions.IsTradingEnabledFor(Contract);

            actDOM.Enabled = bTradingContract && AssetClassConditions.GetPolicy(Contract).DOM;
            // A disabled DOM action stays visible only if the global policy allows DOM.
            if (!actDOM.Enabled)
                actDOM.Visible = AssetClassConditions.GetGlobalPolicy().DOM;

            bool bTrading = IsTradingReady && TradingMode &&
                            bConnected;
            // In tool strip text "&&" shows a literal ampersand; the suffix appears when these
            // actions also cancel working orders.
            actExitPos.Text = "Exit at MKT" + (DomOptions.CancelWOonExitAll ? " && Cxl" : "");
            actReversePos.Text = "Reverse" + (DomOptions.CancelWOonReverse ? " && Cxl" : "");

            actReversePos.Enabled = bTrading && AvgPos != null && AvgPos.Volume != 0;
            // Exit needs an open position or working orders; reverse needs an open position.
            actExitPos.Enabled = bTrading && ((AvgPos != null && AvgPos.Volume != 0) || HasWorkingOrders());

            actCancelBids.Enabled = bTrading && NeedCancel(true, false);
            actCancelOffers.Enabled = bTrading && NeedCancel(false, true);
            actCancelAll.Enabled = bTrading && (actCancelBids.Enabled || actCancelOffers.Enabled);

            // Market buttons need a non-zero quantity in the editor.
            actBuyMKT.Enabled = actSellMKT.Enabled = bTrading && tsQtyEditor.Value != 0;

            // Switching modes needs at least one bar; managing strategies below needs more than
            // one.
            actSwitchMode.Enabled = bTradingContract && Profile.MasterSeries.MainSeries.Count > 0;
            actPeriods.Enabled = bConnected && Profile.MasterSeries.ContractInfo != null;

            actLoadAdditionally.Enabled = bConnected;

            actNewChart.Enabled = actNewTab.Enabled = actNewQuotes.Enabled = bConnected;

            actLinkToQuotes.Checked = LinkToQuotes;


            CheckHistogramVisibility();
            actHistogram.Checked = HistogramVisible;
            actAttachOrders.Checked = TracedMode;

            actStrategy.Enabled = _accountOrBlock != null && Contract != null && _strategyUiHost.StrategyEnabled;
            actPasteFromClipboard.Enabled = ReadyToPaste();
            actCopyDrawingObjects.Enabled = ReadyToCopyDrawingObjects();

            // for now cap roll with entitlement
            var haveFuturesEntitlement = bConnected && AssetClassConditions.IsFuturesEntitled();
            actRollForward.Enabled = haveFuturesEntitlement;
            actRollBackward.Enabled = haveFuturesEntitlement;

            actManageStrategies.Enabled = StrategyHost != null && StrategyHost.MasterSeries.MainSeries.Count > 1;
            actBackTest.Enabled = bConnected && actManageStrategies.Enabled && StrategyHost.Config.Strategies.Count > 0;
            // Auto trading needs a connection, a running strategy and a known execution account;
            // its checked state reflects server execution only while enabled.
            actAutoTrading.Enabled = ConnectionApi.IsConnected && StrategyHost != null && StrategyHost.MasterSeries.MainSeries.Count > 1 && StrategyHost.Strategies.Find(s => s.Running) != null && RealTimeTradeEngine.FindAccountOrBlock(StrategyHost.Config.ExecutionAccount) != null;
            if (actAutoTrading.Enabled)
                actAutoTrading.Checked = StrategyHost.Config.ExecutionMode == ExecutionMode.Server;

            actTradeModeShowToolbar.Checked = ChartConfig.Instance.ShowTradeModeToolbar;

            // The trading toolbar shows only in trade mode when toolbars are on and the config
            // allows it.
            toolStripTrading.Visible = TradingMode && DockContainer.ShowToolBars && ChartConfig.Instance.ShowTradeModeToolbar;
        }

        /// <summary>
        /// Saves the panel's current options, then opens a DOM popup with options for the symbol,
        /// seeded with this chart's account and contract.
        /// </summary>
        void ActivateDOM()
        {
            SetOptions(DomOptions);
            DomOptions options = GetOptions(Contract.Symbol, false, Contract.ExpirationDate);
            if (AccountOrBlock != null)
                options.StartupAccount = AccountOrBlock.Spec;
            if (Contract != null)
                options.StartupContract = Contract.Symbol;
            DOMPanel.CreatePopup(options, false, true);
        }

        /// <summary>
        /// Clears the start and end times of each non-null draft; null entries are skipped.
        /// </summary>
        private static void ClearLinkedOrdersTimes(params UIOrderDraft[] linked)
        {
            linked.Where(draft => draft != null).ForEach(draft => draft.Start = draft.End = null);
        }
    }
}
