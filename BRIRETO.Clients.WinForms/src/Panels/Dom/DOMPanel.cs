/*
 * Drives one depth-of-market ladder panel: it applies a DomOptions set to the ladder and its
 * controls, wires and unwires the panel to connection, order, price, histogram and alert events as
 * it is shown and hidden, and creates, reuses or recycles panels within a global window limit.
 * Price data flows from the contract's DOM levels, current price and volume histogram into DOMList
 * through RebuildPrices and ProcessLastPrice. RebuildPrices and ProcessLastPrice share
 * _DOMNeedsUpdate and _lastDOMUpdate to throttle rebuilds when the book is empty. Options must be
 * assigned, through AssignOptions or SetOptions, before ApplyOptions and the quantity helpers read
 * them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Logging;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Subscriptions.Doms;
using BRIRETO.Api.Subscriptions.Histograms;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PanelAccessibility;
using BRIRETO.Clients.WinForms.Classes.Strategy.Management;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.SPHeader;

namespace BRIRETO.Clients.WinForms.Panels.Dom
{
    public partial class DOMPanel : BasePanel
    {
        /// <summary>
        /// Returns the shared DomBracketOrdersManager instance on every access, so this panel keeps
        /// no bracket-manager state of its own.
        /// </summary>
        private DomBracketOrdersManager _bracketOrdersManager { get { return DomBracketOrdersManager.Instance; } }

        /// <summary>
        /// Entry point used by Create: it applies the options, then repeats the post-login setup
        /// immediately, because a panel opened while already connected never receives a
        /// LoginCompleted event.
        /// </summary>
        public void AssignOptions(DomOptions options, bool xxxInitializing)
        {
            SetOptions(options, xxxInitializing);

            // Need to do some extra initialization stuff if already logged in.
            if (IsConnected)
                AfterLoginComplete();
        }


        /// <summary>
        /// Works in two directions: with update true it copies the strategy selector state into
        /// Options; with false it pushes the saved Options strategy into _strategyHost.
        /// </summary>
        private void UpdateStrategyConfig(bool update = false)
        {
            if (update)
            {
                var strat = actStrategy.SelectedCase as StrategyPair;
                var inUse = InStrategy;

                Options.CheckedStrategy = inUse;
                // The stored name is empty unless a strategy is in use and the selected case is a
                // StrategyPair, so a later SetStrategy call receives an empty name in those cases.
                Options.UsedStrategy = inUse && strat != null ? strat.ToString() : string.Empty;
            }
            else
            {
                _strategyHost.SetStrategy(Options.UsedStrategy, Options.CheckedStrategy);
            }
        }

        /// <summary>
        /// _options is replaced first because every later step reads Options; ApplyOptions runs
        /// last so the ladder is refreshed only after the quantities, the options control and the
        /// strategy have been set.
        /// </summary>
        private void SetOptions(DomOptions newoptions, bool xxxInitializing)
        {
            _options = newoptions;
            // A negative CurrentQuantity, such as the -1 default of CreatePopup, makes SetQty fall
            // back to the favorites default quantity.
            SetQty(Options.CurrentQuantity);
            // Negative scale quantities are clamped to 0 before rounding.
            SetScaleQty(Math.Max(0, Options.CurrentScaleQuantity));

            // Store new default options.
            StoreOptions();

            domOptionsControl.Initialize(this, Options, Contract, xxxInitializing);
            UpdateStrategyConfig();
            ApplyOptions();
        }

        /// <summary>
        /// Saves the options through DomOptions.Set, then copies four visibility flags into the
        /// global defaults so new DOM windows start with the same panes shown.
        /// </summary>
        private void StoreOptions()
        {
            DomOptions.Set(Options, false);

            // Store some settings in global options as the defaults for new DOM windows.
            BRIRETO.Clients.WinForms.Classes.Global.Global.GlobalConfig.DefaultDomOptions.FlagsVisible = Options.FlagsVisible;
            BRIRETO.Clients.WinForms.Classes.Global.Global.GlobalConfig.DefaultDomOptions.BracketsVisible = Options.BracketsVisible;
            BRIRETO.Clients.WinForms.Classes.Global.Global.GlobalConfig.DefaultDomOptions.OptionsVisible = Options.OptionsVisible;
            BRIRETO.Clients.WinForms.Classes.Global.Global.GlobalConfig.DefaultDomOptions.StopsVisible = Options.StopsVisible;
        }

        /// <summary>
        /// Looked up in the favorites for the startup contract each time it is read, so it follows
        /// changes to both.
        /// </summary>
        private int DefaultQty => BRIRETO.Clients.WinForms.Classes.Global.Global.GlobalConfig.Favorites.GetDefaultQty(Options.StartupContract, 1);

        /// <summary>
        /// Every event subscription made here has a matching removal in OnHide; adding a handler
        /// here without removing it there would keep the hidden panel receiving events.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();

            UpdateXxxReleaseTimer();

            if (DockContainer != null)
            {
                DockContainer.ShowToolBars = true;

                // Toolbars are reset only when none exist or the first one is hidden, so a visible
                // user layout is left alone.
                if ((DockContainer.ToolStrips.Count == 0) || ((DockContainer.ToolStrips.Count >= 1) && (!DockContainer.ToolStrips[0].Visible)))
                {
                    DockContainer.ResetToolStrips();
                    DockContainer.EndConfigure();
                }

                DockContainer.Configured += OnConfigured;
            }

            // A connected session gets the full post-login setup now; otherwise the account
            // selector stays hidden until LoginCompleted fires.
            if (IsConnected)
                AfterLoginComplete();
            else
                HideAccountSelector();

            Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
            Client.Connection.Aggregate.Disconnected += TalriTia_OnDisconnected;
            Client.Subscriptions.Dom.DomChanged += TalriTia_OnDomChanged;
            Client.Orders.OrderStateChanged += TalriTia_OnOrderStateChanged;
            Client.Orders.CommandUpdated += TalriTia_OnCommandUpdated;
            Client.Orders.OrderFilled += TalriTia_OnOrderFilled;
            Client.Subscriptions.Price.PriceChanged += TalriTia_OnPriceChanged;
            Client.Contracts.ContractsChanged += TalriTia_OnContractsChanged;
            Client.Accounts.AvgPositionChanged += TalriTia_OnAvgPositionChanged;
            Client.Subscriptions.Histogram.HistogramReceived += TalriTia_OnHistogramReceived;
            Client.Allocation.AllocationBlocksChanged += TalriTia_OnAllocationBlocksChanged;
            Classes.Hub.Accounts.AllocationBlocks.PropertyChanged += AllocationBlocksPropertyChanged;

            _snapshotEvent.Snapshot += OnSnapshot;

            SendOrder += Classes.Hub.Orders.SendOrder;

            Hub.Instance.SelectedContract.PropertyChanged += SelectedContract_Changed;
            // Market data is subscribed only when a contract is set; OnHide unsubscribes under the
            // same condition.
            if (Contract != null)
                Subscribe();

            // Called with hidden false so the ladder is filled from the contract's current price
            // even when it already shows one.
            ProcessLastPrice(false);

            GlobalPriceAlerts.AlertAdded += GlobalPriceAlerts_AlertsChanged;
            GlobalPriceAlerts.AlertRemoved += GlobalPriceAlerts_AlertsChanged;
            GlobalPriceAlerts.AlertsCleared += GlobalPriceAlerts_AlertsChanged;

            UserActivityCatcher.Instance.GlobalKeyDown += Instance_OnGlobalKeyDown;
            UserActivityCatcher.Instance.GlobalKeyUp += Instance_OnGlobalKeyUp;
        }

        /// <summary>
        /// Dropping the connection clears the contract, leaving the ladder without market data.
        /// </summary>
        private void TalriTia_OnDisconnected(ITalriTia a, DisconnectedEventArgs __)
        {
            ClearContract();
        }

        /// <summary>
        /// Releasing Ctrl sets _hotQty to int.MinValue, which stops digit accumulation because
        /// OnGlobalKeyDown only accepts digits while _hotQty is zero or more.
        /// </summary>
        private bool Instance_OnGlobalKeyUp(Keys arg)
        {
            if (Active)
            {
                if (Options.HotQtyEntry)
                {
                    // Masking with Keys.KeyCode strips modifier bits, so Ctrl+NumPad5 compares
                    // equal to NumPad5.
                    Keys trim = arg & Keys.KeyCode;
                    if (trim == Keys.ControlKey)
                        _hotQty = int.MinValue;
                }
            }

            return false;
        }

        /// <summary>
        /// Hot quantity entry: pressing Ctrl starts a new number at 0 and each numpad digit pressed
        /// while it is held appends to it. Example: Ctrl, NumPad1, NumPad5 gives 0*10+1 = 1, then
        /// 1*10+5 = 15, and SetQty runs after each digit.
        /// </summary>
        private bool Instance_OnGlobalKeyDown(Keys arg)
        {
            if (Active)
            {
                if (Options.HotQtyEntry)
                {
                    Keys trim = arg & Keys.KeyCode;
                    if (trim == Keys.ControlKey)
                        _hotQty = 0;

                    else if (_hotQty >= 0 && trim >= Keys.NumPad0 && trim <= Keys.NumPad9)
                    {
                        SetQty(_hotQty = _hotQty * 10 + trim - Keys.NumPad0);
                        // True is returned only for a digit taken into the quantity; every other
                        // key returns false.
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Any alert added, removed or cleared repaints the ladder so alert markers stay current.
        /// </summary>
        private void GlobalPriceAlerts_AlertsChanged(object sender, EventArgs e)
        {
            DOMList.Invalidate();
        }

        /// <summary>
        /// Clearing Cases as well as hiding the selector leaves no stale account list after a
        /// disconnect.
        /// </summary>
        private void HideAccountSelector()
        {
            actSelectAccount.Visible = false;
            actSelectAccount.Cases = null;
            RemoveAccountsDropDown();
        }

        /// <summary>
        /// Only a panel without a contract reacts: it tries the startup symbol or the nearest
        /// match, and does nothing when none is found.
        /// </summary>
        private void TalriTia_OnContractsChanged(ITalriTia a, ContractsChangedEventArgs __)
        {
            if (Contract == null)
                APITools.GetContractOrNearest(Options.StartupContract).IfSome(c => { SetContract(c); });
        }

        /// <summary>
        /// Null selections are ignored, and the panel follows the global selection only while
        /// LinkToQuotes is set.
        /// </summary>
        private void SelectedContract_Changed(IContract value)
        {
            if (value == null)
                return;

            if (LinkToQuotes)
                ChangeContractTo(value);
        }

        /// <summary>
        /// Contracts whose asset-class policy does not allow a DOM are ignored and the current
        /// contract stays.
        /// </summary>
        private void ChangeContractTo(IContract value)
        {
            if (!AssetClassConditions.GetPolicy(value).DOM)
                return;

            SetContract(value);
        }

        /// <summary>
        /// Histograms from other subscriptions are ignored; only this panel's _histSub triggers a
        /// rebuild.
        /// </summary>
        private void TalriTia_OnHistogramReceived(ITalriTia a, HistogramReceivedEventArgs e)
        {
            if (Equals(_histSub, e.Subscription))
            {
                RebuildPrices();
            }
        }

        /// <summary>
        /// Both the hub property change and the client AllocationBlocksChanged event route to the
        /// same handler, so either source refreshes the panel.
        /// </summary>
        private void AllocationBlocksPropertyChanged(IReadOnlyList<IAllocationBlock> a)
        {
            AllocationBlocks_OnPropertyChanged();
        }

        private void TalriTia_OnAllocationBlocksChanged(ITalriTia a, AllocationBlocksChangedEventArgs __)
        {
            AllocationBlocks_OnPropertyChanged();
        }

        /// <summary>
        /// Mirrors OnShow: timers stop, bounds and options are saved before the handlers are
        /// removed, and base.OnHide runs last.
        /// </summary>
        protected override void OnHide()
        {
            UserActivityCatcher.Instance.GlobalKeyDown -= Instance_OnGlobalKeyDown;
            UserActivityCatcher.Instance.GlobalKeyUp -= Instance_OnGlobalKeyUp;

            GlobalPriceAlerts.AlertAdded -= GlobalPriceAlerts_AlertsChanged;
            GlobalPriceAlerts.AlertRemoved -= GlobalPriceAlerts_AlertsChanged;
            GlobalPriceAlerts.AlertsCleared -= GlobalPriceAlerts_AlertsChanged;

            StopXxxReleaseTimer();

            SaveBounds();

            StoreOptions();

            _snapshotEvent.Snapshot -= OnSnapshot;

            SendOrder -= Classes.Hub.Orders.SendOrder;

            Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
            Client.Connection.Aggregate.Disconnected -= TalriTia_OnDisconnected;
            Client.Subscriptions.Dom.DomChanged -= TalriTia_OnDomChanged;
            Client.Orders.OrderStateChanged -= TalriTia_OnOrderStateChanged;
            Client.Orders.CommandUpdated -= TalriTia_OnCommandUpdated;
            Client.Subscriptions.Price.PriceChanged -= TalriTia_OnPriceChanged;
            Client.Accounts.AvgPositionChanged -= TalriTia_OnAvgPositionChanged;
            Client.Orders.OrderFilled -= TalriTia_OnOrderFilled;
            Client.Subscriptions.Histogram.HistogramReceived -= TalriTia_OnHistogramReceived;
            Client.Contracts.ContractsChanged -= TalriTia_OnContractsChanged;
            Client.Allocation.AllocationBlocksChanged -= TalriTia_OnAllocationBlocksChanged;

            Hub.Instance.SelectedContract.PropertyChanged -= SelectedContract_Changed;
            Classes.Hub.Accounts.AllocationBlocks.PropertyChanged -= AllocationBlocksPropertyChanged;

            if (Contract != null)
                Unsubscribe();

            if (DockContainer != null)
                DockContainer.Configured -= OnConfigured;
            base.OnHide();
        }

        /// <summary>
        /// A non-null result is a new floating container, returned only when the panel is off every
        /// screen. An on-screen panel is activated and null is returned, as it is when Create
        /// refuses, so null does not by itself mean failure.
        /// </summary>
        public static DockForm CreatePopup(DomOptions options, bool showDialog, bool orFind)
        {
            var dom = Create(options, showDialog, orFind);

            if (dom != null)
            {
                if (!ViewManager.IsOnScreen(dom))
                {
                    // Panel is not visible on a current screens.
                    // Create a new floating window and bring it to the current screen.
                    return ViewManager.Manager.CreateContainer(dom).Popup(true);
                }

                // Panel is visible, activate it and bring it to front.
                ViewManager.Manager.Activate(dom, false);
            }

            return null;
        }

        /// <summary>
        /// Opens a DOM for a contract using its stored per-symbol options; nothing happens without
        /// a contract or a selected multi-asset account block. The startup account is taken from
        /// the block for the contract's asset class when one exists, and the default qty of -1
        /// selects the favorites default quantity.
        /// </summary>
        public static void CreatePopup(IContract contract, int qty = -1)
        {
            if (contract == null || Hub.Accounts.SelectedMultiAssetAob.Value == null)
                return;

            DomOptions options = DomOptions.Get(contract.Symbol, false, contract.ExpirationDate);

            Hub.Accounts.SelectedMultiAssetAob.Value.GetAob(AssetClassConditions.GetAssetClass(contract)).IfSome(aob =>
            {
                options.StartupAccount = aob.Spec;
            });

            options.StartupContract = contract.Symbol;
            options.CurrentQuantity = qty;
            // showDialog and orFind are both false, so no startup dialog is shown and no existing
            // matching panel is looked up.
            CreatePopup(options, false, false);
        }

        /// <summary>
        /// Requires a connection. One pass over the existing DOM panels either returns a matching
        /// panel, when orFind is set, or counts on-screen and total panels and remembers off-screen
        /// panels that can be recycled. The panel is then chosen, sized, optionally confirmed with
        /// the startup dialog and given the options.
        /// </summary>
        private static DOMPanel Create(DomOptions options, bool showDialog, bool orFind)
        {
            if (!Global.Client.Connection.Aggregate.IsConnected)
            {
                MessageDialog.AlertLocalized(OwnerStyle.LastFocused, "Please login to TORLAFEN");
                return null;
            }

            int showingCount = 0;
            int totalCount = 0;
            DOMPanel recycleDOM = null;
            DOMPanel showingDom = null;
            bool isThereAContractAlready = false;

            foreach (DOMPanel existingPanel in ViewManager.Manager.GetPanels<DOMPanel>())
            {
                if (orFind
                    && existingPanel.Account != null && existingPanel.Account.Spec == options.StartupAccount
                    && existingPanel.Contract != null && existingPanel.Contract.Symbol == options.StartupContract)
                {
                    // When set via GUI setting, if LaunchPosition set (not -1) to null or int
                    if ((options.LaunchPosition == -1 || existingPanel.Options.LaunchPosition == options.LaunchPosition))
                    {
                        // reuses the existing panel instead of creating new panel
                        existingPanel.Options = options;
                        return existingPanel;
                    }
                }

                // Tracks whether any panel already uses this startup contract.
                isThereAContractAlready |= existingPanel.Options.StartupContract == options.StartupContract;

                if (ViewManager.IsOnScreen(existingPanel))
                {
                    showingCount++;
                }
                else
                {
                    // Ends as the last off-screen panel found; showingDom prefers an off-screen
                    // panel with the same startup contract.
                    recycleDOM = existingPanel;
                    if (existingPanel.Options.StartupContract == options.StartupContract)
                        showingDom = existingPanel;
                }

                totalCount++;
            }

            // Only on-screen panels count toward the limit, so off-screen panels never block
            // opening a new one.
            if (showingCount >= Global.MaxDOMs)
            {
                string msg = $"The DOM window limit is currently set to {Global.MaxDOMs}. Please close another DOM window and try again.";
                MessageBox.Show(DockForm.GetTopmostForm(), msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            DOMPanel theDOM;

            // Choice order: an off-screen panel with the same contract, then a recovered or new
            // panel while the total is under the limit, then the last off-screen panel. Example
            // with MaxDOMs 3: two on screen and one off screen gives showingCount 2 and totalCount
            // 3, so the off-screen panel is recycled; in this branch at least one off-screen panel
            // must exist because showingCount is below the limit.
            if (showingDom != null)
                theDOM = showingDom;

            else if (totalCount < Global.MaxDOMs)
            {
                theDOM = ViewManager.Manager.RecoverPanel<DOMPanel>(GetStoredTag(options)) ?? new DOMPanel();
            }
            else
            {
                theDOM = recycleDOM;
            }

            // Stored bounds with zero width take the chosen panel's current size.
            if (options.Bounds.Width == 0)
                options.Bounds.Size = theDOM.Size;

            // An unparented panel gets the bounds directly; a docked one sizes its container
            // instead.
            if (theDOM.Parent == null)
                theDOM.Bounds = options.Bounds;
            else if (theDOM.DockContainer != null)
                theDOM.DockContainer.Bounds = options.Bounds;

            // When the startup dialog is cancelled, null is returned and the options are not
            // applied.
            if (showDialog == false || DOMStartupDialog.Execute(options))
            {
                theDOM.AssignOptions(options, true);
                return theDOM;
            }

            return null;
        }

        public override string StoredTag => GetStoredTag(Options);

        /// <summary>
        /// Null or empty startup symbols give a null tag; otherwise the tag is the symbol, which
        /// Create uses to recover a stored panel.
        /// </summary>
        private static string GetStoredTag(DomOptions options)
        {
            return string.IsNullOrEmpty(options?.StartupContract) ? null : options.StartupContract;
        }

        /// <summary>
        /// Rounds the quantity to the nudQty increment with decimal Math.Round, which rounds halves
        /// to even. Example: increment 5, number 12 gives 12/5 = 2.4, rounded to 2, so 10;
        /// increment 2, number 5 gives 2.5, rounded to 2, so 4. Negative numbers use DefaultQty
        /// instead, and the result is capped at nudQty.Maximum.
        /// </summary>
        private void SetQty(int number)
        {
            try
            {
                decimal num;
                if (number >= 0)
                {
                    num = (int)Math.Round(number / nudQty.Increment) * nudQty.Increment;
                }
                else
                {
                    num = (int)Math.Round(DefaultQty / nudQty.Increment) * nudQty.Increment;
                }

                // A positive request that rounds to zero is raised to one increment: increment 5
                // and number 2 gives 0, then 5. A request of 0 stays 0.
                if (number > 0 && num == 0)
                    num += nudQty.Increment;
                nudQty.Value = Math.Min(nudQty.Maximum, num);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses the same rounding as SetQty but without the one-increment floor or the Maximum cap,
        /// and swallows exceptions the same way.
        /// </summary>
        private void SetScaleQty(int number)
        {
            try
            {
                nudScaleQty.Value = (int)Math.Round((decimal)number / nudScaleQty.Increment) * nudScaleQty.Increment;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Pushes the options into DOMList and the panel controls. Position, prices and orders are
        /// rebuilt only when connected with both a contract and an account; otherwise only the
        /// minimum size is recalculated.
        /// </summary>
        internal void ApplyOptions()
        {
            DOMList.AutoCenter = Options.AutoCenterPrice;
            DOMList.ShowVolumeHistogram = Options.ShowVolumeHistogram;
            DOMList.ShowPnLColumn = Options.ShowPnLColumn;
            DOMList.HistogramPosition = Options.HistogramPosition;
            DOMList.VolumeHistogramBackgroundColor = Options.VolumeHistogramBackgroundColor.Color;
            DOMList.LastPriceBackgroundColor = Options.Colors.LastPriceBackgroundColor.Color;
            DOMList.HighlightLastPrice = Options.HighlightLastPrice;
            DOMList.HighlightEntryPrice = Options.Colors.HighlightEntryPrice;
            DOMList.EntryLongPriceBackgroundColor = Options.Colors.EntryLongPriceColor.Color;
            DOMList.EntryShortPriceBackgroundColor = Options.Colors.EntryShortPriceColor.Color;
            DOMList.ShowLastVolume = Options.ShowLastVolume;

            tblScale.Visible = Options.ScaleOut || Options.ScaleIn;

            // The histogram action depends on the contract's asset-class policy, and stays
            // unchecked when disabled even if ShowHistogram is set.
            actHistogram.Enabled = AssetClassConditions.GetPolicy(Contract).Histogram;
            actHistogram.Checked = actHistogram.Enabled && Options.ShowHistogram;

            if (IsConnected && Contract != null && Account != null)
            {
                UpdatePosition();
                RebuildPrices();
                RebuildOrders();

                if (ShowStatus)
                    CheckHistogramSubscription(Options.ShowVolumeHistogram);
            }
            else
                RecalcMinSize();

            if (_numberPad != null)
                _numberPad.Options = Options;

            ApplyOptionsFontChange();
            // In WinForms text a doubled ampersand shows one literal ampersand, so the button
            // reads "Exit at Mkt & Cxl" when working orders are also cancelled.
            btnExitAtMkt.Text = "Exit at Mkt" + (Options.CancelWOonExitAll ? " && Cxl" : "");
            btnReverse.Text = "Reverse" + (Options.CancelWOonReverse ? " && Cxl" : "");

            DOMList.ApplyOptions();
            UpdateUI();
            DOMList.Invalidate();
            UpdatePnLShowModeContextMenu();
            InitializeBreakevenValues();
            CalculateBreakevenPrice();
            SetDataToBreakevenControls(true);
            // Hiding breakeven collapses its row to zero height; showing it matches the position
            // row height.
            tblBreakeven.Size = new Size(tblBreakeven.Width, Options.ShowBreakeven ? tblPos.Height : 0);

            // A negative ShrinkNeeded is passed as the width change of the resize request, so the
            // container narrows by that amount.
            if (DOMList.ShrinkNeeded < 0)
            {
                DockContainer.ResizeRequest(DockContainer, new Size(DOMList.ShrinkNeeded, 0));
            }

            // Turning price alerts off deletes every global alert for this contract, not just its
            // display.
            if (!Options.PriceAlertEnable)
            {
                foreach (var alert in GlobalPriceAlerts.Find(Contract))
                    GlobalPriceAlerts.Remove(alert);
            }
        }

        /// <summary>
        /// A font missing from the options is filled from the control's current font so the saved
        /// options record it; a stored font is applied instead, and only then is the minimum size
        /// recalculated.
        /// </summary>
        private void ApplyOptionsFontChange()
        {
            var recalcMinSize = false;
            if (Options.LadderFont.Font == null)
            {
                Options.LadderFont.Font = DOMList.Font;
            }
            else
            {
                recalcMinSize = true;
                DOMList.Font = Options.LadderFont;
            }

            if (Options.GridFont.Font == null)
            {
                Options.GridFont.Font = Font;
            }
            else
            {
                recalcMinSize = true;
                hdrTop.Font = hdrBottom.Font = Font = Options.GridFont.Font;
            }

            if (recalcMinSize)
            {
                RecalcMinSize();
            }
        }

        /// <summary>
        /// Rebuilds the ladder from scratch: merges duplicate bid and ask levels, writes them and
        /// the volume histogram into DOMList, and updates the header totals. It does nothing while
        /// disconnected, without a contract, after disposal, or when the current price is marked
        /// PnLOnly.
        /// </summary>
        private void RebuildPrices()
        {
            if (!IsConnected)
                return;

            if (Contract == null)
                return;

            if (IsDisposed)
                return;

            if (Contract.CurrentPrice != null && Contract.CurrentPrice.PnLOnly)
                return;

            int totalBidVol = 0;
            int totalAskVol = 0;
            int maxVol = 0;

            var bp = new List<double>();
            var bv = new List<int>();

            // With no bid levels in the book, the top-of-book bid from the current price becomes
            // the only bid row.
            if (!Contract.DOM.BidLevels.Any() && Contract.CurrentPrice != null)
            {
                bp.Add(Contract.CurrentPrice.BidPrice);
                bv.Add(Contract.CurrentPrice.BidVol);
            }

            for (int i = 0; i < Contract.DOM.BidLevels.Count; i++)
            {
                // Levels with the same price are merged into one row. Example: bid levels 100.5,
                // 100.5, 100.25 with sizes 3, 4, 2 give rows 100.5 with 7 and 100.25 with 2, and
                // maxVol 7.
                int index = bp.FindIndex(cur => cur.Equals(Contract.DOM.BidLevels[i]));
                if (index != -1)
                {
                    bv[index] += (int)Contract.DOM.BidSizes[i];
                }
                else
                {
                    bp.Add(Contract.DOM.BidLevels[i]);
                    bv.Add((int)Contract.DOM.BidSizes[i]);
                }
                // When levels were merged, the merged total is used, so maxVol reflects the summed
                // row.
                maxVol = Math.Max(index != -1 ? bv[index] : (int)Contract.DOM.BidSizes[i], maxVol);
            }


            var ap = new List<double>();
            var av = new List<int>();

            // Mirrors the bid handling, and maxVol keeps growing across asks so bid and ask bars
            // share one scale.
            if (!Contract.DOM.AskLevels.Any() && Contract.CurrentPrice != null)
            {
                ap.Add(Contract.CurrentPrice.AskPrice);
                av.Add(Contract.CurrentPrice.AskVol);
            }

            for (int i = 0; i < Contract.DOM.AskLevels.Count; i++)
            {
                int index = ap.FindIndex(cur => cur.Equals(Contract.DOM.AskLevels[i]));
                if (index != -1)
                {
                    av[index] += (int)Contract.DOM.AskSizes[i];
                }
                else
                {
                    ap.Add(Contract.DOM.AskLevels[i]);
                    av.Add((int)Contract.DOM.AskSizes[i]);
                }
                maxVol = Math.Max(index != -1 ? av[index] : (int)Contract.DOM.AskSizes[i], maxVol);
            }

            // The ladder is cleared before refilling, so rows missing from the new book disappear.
            DOMList.Clean();

            for (int i = 0; i < bp.Count; i++)
            {
                // The bid and ask cells take opposite directions, -1 and 1, and are scaled against
                // the shared maxVol.
                if (Options.ShowBidAskHistogram)
                {
                    DOMList.AddItem(DOMList.Bids, bp[i],
                                new HistCell(bv[i], maxVol, -1, StringAlignment.Center, Brushes.LimeGreen, Brushes.White, null, 0, true));
                }
                else
                {
                    DOMList.AddItem(DOMList.Bids, bp[i], bv[i]);
                }
                totalBidVol += bv[i];
            }

            for (int i = 0; i < ap.Count; i++)
            {
                if (Options.ShowBidAskHistogram)
                {
                    DOMList.AddItem(DOMList.Asks, ap[i],
                                new HistCell(av[i], maxVol, 1, StringAlignment.Center, Brushes.Red, Brushes.White, null, 0, true));
                }
                else
                {
                    DOMList.AddItem(DOMList.Asks, ap[i], av[i]);
                }
                totalAskVol += av[i];
            }

            int totalHistVol = 0;

            if (Options.ShowVolumeHistogram)
            {
                // Center positions draw bars with direction -1 and near alignment; other positions
                // use 1 and far alignment, and HistogramReflect swaps both.
                var dir = Options.HistogramPosition == HistogramPosition.RightCenter || Options.HistogramPosition == HistogramPosition.LeftCenter ? -1 : 1;
                var align = Options.HistogramPosition == HistogramPosition.RightCenter || Options.HistogramPosition == HistogramPosition.LeftCenter ? StringAlignment.Near : StringAlignment.Far;
                // The width of "99999" in the ladder font is reserved for the bar numbers.
                int numberSize = TextRenderer.MeasureText("99999", DOMList.Font).Width;

                if (Options.HistogramReflect)
                {
                    dir = dir * -1;
                    align = align == StringAlignment.Near ? StringAlignment.Far : StringAlignment.Near;
                }

                if (Contract.Histogram != null)
                {
                    Brush histColor = new SolidBrush(Options.VolumeHistogramColor.Color);
                    Brush histTextColor = new SolidBrush(Options.VolumeHistogramTextColor.Color);
                    Brush histBackgroundColor = new SolidBrush(Options.VolumeHistogramBackgroundColor.Color);
                    for (int i = 0; i < Contract.Histogram.Count; i++)
                    {
                        if (Contract.Histogram.GetVolumeAt(i) > 0)
                        {
                            //some price levels may have multiple vol entries
                            if (DOMList.Histogram.ContainsKey(DOMList.GetPriceIndex(Contract.Histogram.GetPriceAt(i))))
                            {
                                ((HistCell)DOMList.Histogram[DOMList.GetPriceIndex(Contract.Histogram.GetPriceAt(i))]).Value += Contract.Histogram.GetVolumeAt(i);
                            }
                            else
                            {
                                DOMList.AddItem(DOMList.Histogram,
                                                Contract.Histogram.GetPriceAt(i),
                                                new HistCell(Contract.Histogram.GetVolumeAt(i), Contract.Histogram.MaxVolume,
                                                             dir, align, histColor, histTextColor, histBackgroundColor, numberSize, Options.ShowVolumeHistogramNumbers));
                            }
                            totalHistVol += Contract.Histogram.GetVolumeAt(i);
                        }
                    }
                }
            }

            // Clearing the pending flag and stamping the time feed the rebuild throttle in
            // ProcessLastPrice.
            DOMList.Invalidate();
            _DOMNeedsUpdate = false;
            _lastDOMUpdate = DateTime.Now;

            // While OrderStats is on these headers are left untouched here; with AutoSum off they
            // are blanked.
            if (!Options.OrderStats)
            {
                _sectionBids.Text = Options.AutoSum ? totalBidVol.ToString() : "";
                _sectionAsks.Text = Options.AutoSum ? totalAskVol.ToString() : "";
            }

            // A zero histogram total shows as an empty header rather than 0.
            if (_sectionHist != null && Options.ShowTotalHistogram)
                _sectionHist.Text = totalHistVol > 0 ? totalHistVol.ToString() : "";
        }

        /// <summary>
        /// With hidden true this only seeds the ladder: it returns early once the ladder has a
        /// nonzero last price. Otherwise it copies last, bid, ask, high, low and the last or
        /// cumulative volume from the current price, unless the price is PnLOnly.
        /// </summary>
        private void ProcessLastPrice(bool hidden)
        {
            if (Contract?.CurrentPrice == null)
                return;

            // The previous last price is read before the update, so a value of 0 here marks the
            // first price this ladder has received.
            double last = DOMList.LastPrice;

            if (!last.Equals(0D) && hidden)
                return;

            if (!Contract.CurrentPrice.PnLOnly)
            {
                DOMList.LastPrice.Value = Contract.CurrentPrice.LastPrice;
                DOMList.LastVolume = Options.ShowCumLastVol ? (int)Contract.CurrentPrice.CumulativeLastVol : Contract.CurrentPrice.LastVol;
                DOMList.BidPrice.Value = Contract.CurrentPrice.BidPrice;
                DOMList.AskPrice.Value = Contract.CurrentPrice.AskPrice;
                DOMList.HighPrice.Value = Contract.CurrentPrice.HighPrice;
                DOMList.LowPrice.Value = Contract.CurrentPrice.LowPrice;
            }

            // The first price centers the ladder and recalculates its minimum size; later prices
            // scroll, with the second argument true when _scroll is nonzero, CenterTimeOut is
            // false or the ladder's current price is nonzero.
            if (last.Equals(0D))
            {
                DOMList.CenterPrice();

                RecalcMinSize();
            }
            else
                DOMList.Scroll(0, _scroll != 0 || !CenterTimeOut || !DOMList.CurrentPrice.Value.Equals(0D));

            // With an empty book and no pending rebuild, prices are rebuilt at most once per
            // _DOMUpdateInterval; inside the interval _DOMNeedsUpdate is set instead, and that
            // also blocks further rebuilds from here until RebuildPrices clears it.
            if (!_DOMNeedsUpdate && Contract.DOM.AskLevels.Count == 0 && Contract.DOM.BidLevels.Count == 0)
            {
                if (_lastDOMUpdate < DateTime.Now - _DOMUpdateInterval)
                    RebuildPrices();
                else
                {
                    _DOMNeedsUpdate = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Read from the global config on each access, so all DOM panels share one alert list.
        /// </summary>
        private PriceAlertList GlobalPriceAlerts => BRIRETO.Clients.WinForms.Classes.Global.Global.GlobalConfig.PriceAlerts;
    }
}
