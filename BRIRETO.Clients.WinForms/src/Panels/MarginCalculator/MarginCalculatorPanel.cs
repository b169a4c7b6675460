/*
 * Lets the user build a hypothetical set of futures positions and orders, send it to the margin
 * service for calculation, and show the six returned figures. OnShow subscribes to
 * margin-completion and login events and loads the Current portfolio into the two list views;
 * OnHide copies the lists back into Current and unsubscribes. When connected, or after a login,
 * every entry is re-resolved to a contract by symbol, and a calculation runs once the shared
 * pending-lookup counter returns to zero. Replies are matched to the request by the ID returned
 * when sending, and named portfolios are kept in MarginCalculatorConfig.
 */
#region

using BRIRETO.WinForms.ExtList.Formats;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Legs;
using BRIRETO.Api.Margin.Calculation;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using BRIRETO.Clients.WinForms.Properties;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using LanguageExt;
using static LanguageExt.Prelude;

#endregion

namespace BRIRETO.Clients.WinForms.Panels.MarginCalculator
{
    [BusinessPanel("Hypothetical Margin Calculator", MultipleMode = MultipleMode.Single, DefaultShowTools = true)]
    [MarginCalculatorEntitledPanel]
    public class MarginCalculatorPanel : BasePanel
    {
        /// <summary>
        /// The portfolio being edited; Apply loads the lists from it and Store writes them back
        /// into it on hide, save and portfolio selection.
        /// </summary>
        [XmlSerializable]
        public PortfolioDescription Current = new PortfolioDescription();

        /// <summary>
        /// Set on every calculation attempt and cleared by FillCalculationResults, so completion
        /// events are ignored while no request is outstanding.
        /// </summary>
        private Option<MarginCalculationRequest> _lastRequest;
        /// <summary>
        /// ID returned by RequestMarginCalculation, compared with each result's RequestID so that
        /// replies to older requests are dropped.
        /// </summary>
        private Option<int>                      _lastRequestID;

        public MarginCalculatorPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The same strip is assigned by the designer to both list views and to the panel itself.
        /// </summary>
        public override ContextMenuStrip ContextMenu
        {
            get { return contextMenuStrip; }
        }

        /// <summary>
        /// Backing lists of the two list views; every add, remove and change goes through these.
        /// </summary>
        private HypoPositionExtList List => lvPositions.List;
        private HypoOrderExtList    OrderList => lvOrders.List;

        // ReSharper disable once InconsistentNaming
        private ITalriTia Client => Classes.Global.Global.Client;

        /// <summary>
        /// The handlers are attached before Apply because Apply can start contract resolution,
        /// which ends by requesting a calculation whose completion event must be caught.
        /// </summary>
        protected override void OnShow()
            {
            base.OnShow();
            Client.Margin.MarginCalculationCompleted += TalriTia_OnMarginCalculationCompleted;
            Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
            Apply(Current);
            }

        /// <summary>
        /// Both lists receive clones, so edits in the panel never alter the objects held by pd;
        /// when connected, ResolveContracts then replaces these clones with freshly resolved
        /// entries.
        /// </summary>
        private void Apply([NotNull] PortfolioDescription pd)
            {
            List.Clear();
            OrderList.Clear();
            List.AddRange(pd.Positions.NotNull().Select(x => x.Clone()));
            OrderList.AddRange(pd.Orders.NotNull().Select(x => x.Clone()));
            if (Client.Connection.Aggregate.IsConnected)
                ResolveContracts();
            }

        /// <summary>
        /// Clones are stored, so later edits in the lists do not reach pd's saved entries.
        /// </summary>
        private void Store([NotNull] PortfolioDescription pd)
        {
            pd.Positions = List.Select(x => x.Clone()).ToList();
            pd.Orders = OrderList.Select(x => x.Clone()).ToList();
        }

        /// <summary>
        /// Each entry is rebuilt from the contract its symbol resolves to, keeping Enabled and Qty
        /// (and Side for orders); a symbol that resolves to null drops its entry. requestCounter is
        /// one variable captured by every callback of both loops: it rises before each lookup and
        /// falls in its callback, and reaching zero runs the calculation. Example: 2 positions and
        /// 1 order raise it to 3, and the third callback brings it to 0 and executes
        /// actRequestCalculations. With both lists empty no lookup is made and no calculation is
        /// triggered.
        /// </summary>
        private void ResolveContracts()
        {
            // A copy is taken because List is cleared next and refilled only by the lookup
            // callbacks.
            var positions = new List<HypoPosition>(List);
            List.Clear();
            var requestCounter = 0;
            foreach (HypoPosition pos in positions)
            {
                requestCounter++;
                Hub.Lookup.ResolveExactContract(
                    pos.Symbol,
                    c =>
                    {
                        ResolvedPositionContract(
                            pos.Enabled,
                            pos.Qty,
                            c
                        );
                        requestCounter--;
                        if (requestCounter == 0)
                            actRequestCalculations.Execute();
                    }
                );
            }

            // Same snapshot-and-clear step for orders, sharing the counter with the positions
            // loop.
            List<HypoOrder> orders = new List<HypoOrder>(OrderList);
            OrderList.Clear();
            foreach (HypoOrder order in orders)
            {
                requestCounter++;
                Hub.Lookup.ResolveExactContract(
                    order.Symbol,
                    c =>
                    {
                        ResolvedOrderContract(
                            order.Enabled,
                            order.Side,
                            order.Qty,
                            c
                        );
                        requestCounter--;
                        if (requestCounter == 0)
                            actRequestCalculations.Execute();
                    }
                );
            }
        }

        /// <summary>
        /// Apply resolves only while connected, so a later login is what turns stored symbols into
        /// live contracts.
        /// </summary>
        private void TalriTia_OnLoginCompleted(ITalriTia client, LoginCompleteEventArgs e)
        {
            ResolveContracts();
        }

        /// <summary>
        /// A null contract means the symbol did not resolve, so the position is left out.
        /// </summary>
        private void ResolvedPositionContract(bool enabled, int qty, [CanBeNull] IContract contract)
            {
            if (contract == null)
                return;
            List.Add(
                new HypoPosition(contract)
                {
                    Qty = qty,
                    Enabled = enabled
                }
            );
            }

        /// <summary>
        /// Same as for positions, with the order side kept as well.
        /// </summary>
        private void ResolvedOrderContract(bool enabled, OrderSide side, int qty, [CanBeNull] IContract contract)
            {
            if (contract == null)
                return;
            OrderList.Add(
                new HypoOrder(contract)
                {
                    Enabled = enabled,
                    Qty = qty,
                    Side = side
                }
            );
            }

        /// <summary>
        /// Storing first keeps the current list contents in Current, so the next OnShow restores
        /// them; the handlers added in OnShow are removed here.
        /// </summary>
        protected override void OnHide()
            {
            Store(Current);
            Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
            Client.Margin.MarginCalculationCompleted -= TalriTia_OnMarginCalculationCompleted;
            base.OnHide();
            }

        /// <summary>
        /// Results are shown only while a request is outstanding and the IDs match; IfNone(false)
        /// treats a missing ID as no match.
        /// </summary>
        private void TalriTia_OnMarginCalculationCompleted(ITalriTia a, MarginCalculationCompletedEventArgs e)
            {
            if (_lastRequest.IsSome)
                if (_lastRequestID.Map(id => id == e.Result.RequestID).IfNone(false))
                    FillCalculationResults(e.Result);
            }

        /// <summary>
        /// Puts "..." in every result box while a reply is awaited or no futures account is
        /// available.
        /// </summary>
        private void EmptyCalculationResults()
            {
            ResetCalculationResults("...");
            }

        /// <summary>
        /// All six read-only result boxes receive the same text.
        /// </summary>
        private void ResetCalculationResults([NotNull] string text)
            {
            tbInitial.Text = text;
            tbMaint.Text = text;
            tbTotalInit.Text = text;
            tbTotalMaint.Text = text;
            tbPreTradeCashReq.Text = text;
            tbRiskValue.Text = text;
            }

        /// <summary>
        /// The total figures subtract the net option value: initial 10,000 with a net option value
        /// of 2,500 shows a total initial of 7,500. A null result fills every box with a formatted
        /// zero. _lastRequest is cleared in both cases, so later completion events are ignored
        /// until the next request.
        /// </summary>
        private void FillCalculationResults([CanBeNull] MarginCalculationResult result)
            {
            if (result != null)
                {
                tbInitial.Text = FormatPrice(result.InitialMarginRequirements);
                tbMaint.Text = FormatPrice(result.MaintenanceMarginRequirements);
                tbTotalInit.Text = FormatPrice(result.InitialMarginRequirements - result.NetOptionValue);
                tbTotalMaint.Text = FormatPrice(result.MaintenanceMarginRequirements - result.NetOptionValue);
                tbPreTradeCashReq.Text = FormatPrice(result.PreTradeCashRequirements);
                tbRiskValue.Text = FormatPrice(result.RiskValue);
                }
            else
                ResetCalculationResults(FormatPrice(0));
            _lastRequest = None;
            }

        /// <summary>
        /// All figures are formatted by the shared MoneyFormatter instance.
        /// </summary>
        [NotNull]
        private static string FormatPrice(double price)
            {
            return Singleton<MoneyFormatter>.Instance.Format(price);
            }

        /// <summary>
        /// Runs when actRequestCalculations executes, whether clicked or triggered after
        /// resolution, import or what-if. Without a futures account the None branch shows the "..."
        /// placeholder. Only enabled entries with a symbol and a non-zero quantity are sent. If
        /// none qualify, zeros are shown without contacting the service. A validation error shows
        /// an alert and leaves the previous figures in place.
        /// </summary>
        private void actCalculate_Click(object sender, EventArgs e)
        {
            var multiAsset = Hub.Accounts.SelectedMultiAssetAob.Value;
            Option<IAccountOrBlock> oaob = multiAsset.GetAob(AssetClasses.Futures);
            oaob
                .Map(aob => aob.Account)
                .Match(account
                    => {
                    var positions = List
                            .Where(hp => hp.Enabled && hp.Symbol != null && hp.Qty != 0)
                            .Select(hp => hp.ToAPI())
                            .ToList();
                    var orders = OrderList
                            .Where(ho => ho.Enabled && ho.Symbol != null && ho.Qty != 0)
                            .Select(ho => ho.ToAPI())
                            .ToList();
                    // The request is recorded before validation, so an outstanding-request state
                    // exists even when validation fails.
                    var request = new MarginCalculationRequest(account.ID, positions, orders);
                    _lastRequest = Optional(request);
                    if (positions.Any() || orders.Any())
                        {
                        var errorMessage = Client.Margin.ValidateMarginCalculationRequest(request);
                        if (errorMessage != null)
                            {
                            MessageDialog.AlertLocalized(
                                FindForm(),
                                "Cannot send Margin Calculator request: {0}",
                                errorMessage
                            );
                            return;
                            }
                        // Stale figures are replaced by the placeholder before sending; the
                        // returned ID is what the completion handler matches.
                        EmptyCalculationResults();
                        _lastRequestID = Client.Margin.RequestMarginCalculation(request);
                        }
                    else
                        FillCalculationResults(null);
                },
                EmptyCalculationResults
            );
        }

        /// <summary>
        /// An iterator, so the lookup dialog opens only when the caller starts enumerating; it
        /// yields one contract, or none if the dialog returns null.
        /// </summary>
        [NotNull]
        private IEnumerable<IContract> SelectContracts(bool includingCompounds)
            {
            IContract contract = SymbolLookupForm.LookupSymbol(
                string.Empty,
                new List<IContract>(),
                new UISymbolLookupRequest
                {
                    Criteria = new UISymbolLookupCriteria
                    {
                        ContractKinds = GetContractKinds(includingCompounds).ToList()
                    }
                }
            );
            if (contract != null)
                yield return contract;
            }

        /// <summary>
        /// Futures and options are always offered; compound, partial and spread kinds only for
        /// orders, because positions call with false.
        /// </summary>
        [NotNull]
        private IEnumerable<ContractKind> GetContractKinds(bool includingCompounds)
            {
            yield return ContractKind.Future;
            yield return ContractKind.Option;
            if (includingCompounds)
                {
                yield return ContractKind.CompoundPartial;
                yield return ContractKind.CompoundAtomic;
                yield return ContractKind.Spread;
                }
            }

        /// <summary>
        /// A contract whose symbol is already listed is ignored, so each symbol appears at most
        /// once among positions added here; the quantity comes from the favorites' GetDefaultQty
        /// called with 1.
        /// </summary>
        private void AddPosition([NotNull] IContract contract)
            {
            HypoPosition position = List.Find(x => x.Symbol == contract.Symbol);
            if (position == null)
                List.Add(
                    new HypoPosition(contract)
                    {
                        Qty = Classes.Global.Global.GlobalConfig.Favorites.GetDefaultQty(contract, 1),
                        Enabled = true
                    }
                );
            }

        /// <summary>
        /// New orders always start as enabled Buy orders, and unlike positions a symbol may be
        /// added more than once.
        /// </summary>
        private void actAddOrder_Click(object sender, EventArgs e)
            {
            foreach (IContract contract in SelectContracts(true))
                OrderList.Add(
                    new HypoOrder(contract)
                    {
                        Side = OrderSide.Buy,
                        Qty = Classes.Global.Global.GlobalConfig.Favorites.GetDefaultQty(contract, 1),
                        Enabled = true
                    }
                );
            }

        /// <summary>
        /// The selection is copied before it is cleared, and EndUpdate sits in finally so the view
        /// resumes drawing even if a removal throws.
        /// </summary>
        private void actRemoveOrder_Click(object sender, EventArgs e)
            {
            List<HypoOrder> orders = new List<HypoOrder>(lvOrders.SelectedObjects);
            lvOrders.SelectedObjects.Clear();
            lvOrders.BeginUpdate();
            try
                {
                foreach (HypoOrder order in orders)
                    OrderList.Remove(order);
                }
            finally
                {
                lvOrders.EndUpdate();
                }
            }

        private void actAddPos_Click(object sender, EventArgs e)
            {
            foreach (IContract contract in SelectContracts(false))
                AddPosition(contract);
            }

        /// <summary>
        /// Same copy, clear and batched-update pattern as order removal.
        /// </summary>
        private void actRemovePos_Click(object sender, EventArgs e)
            {
            List<HypoPosition> positions = new List<HypoPosition>(lvPositions.SelectedObjects);
            lvPositions.SelectedObjects.Clear();
            lvPositions.BeginUpdate();
            try
                {
                foreach (HypoPosition pos in positions)
                    List.Remove(pos);
                }
            finally
                {
                lvPositions.EndUpdate();
                }
            }

        /// <summary>
        /// Recomputes every action's enabled state. Calculation needs a connection, at least one
        /// entry and a futures account; isFuturesAobAvailable is false when nothing is selected. It
        /// also refreshes the portfolio drop-down from the saved names and marks Current.Name as
        /// selected.
        /// </summary>
        private void actionList_Update(object sender, EventArgs e)
        {
            actAddPos.Enabled = actAddOrder.Enabled = Client.Connection.Aggregate.IsConnected;
            actRemoveOrder.Enabled = lvOrders.SelectedObject != null;
            actRemovePos.Enabled = lvPositions.SelectedObject != null;
            var multiAsset = Hub.Accounts.SelectedMultiAssetAob.Value;
            bool isFuturesAobAvailable = multiAsset?.GetAob(AssetClasses.Futures) != null;
            actRequestCalculations.Enabled = Client.Connection.Aggregate.IsConnected &&
                                             (List.Count > 0 || OrderList.Count > 0) &&
                                             isFuturesAobAvailable;
            actImport.Enabled = isFuturesAobAvailable;
            actWhatIfExecuted.Enabled = lvOrders.SelectedObject != null;
            actPortfolioList.Cases = MarginCalculatorConfig.Instance.Portfolios.ConvertAll(x => x.Name);
            actPortfolioList.SelectedCase = Current.Name;
        }

        /// <summary>
        /// Replaces both lists with live data: every futures-class average position with its net
        /// volume, and the working or queued futures orders of the selected futures account with
        /// their unfilled quantity. Example: an order for 10 with 4 filled imports as 6. A
        /// calculation then runs.
        /// </summary>
        private void actImport_Click(object sender, EventArgs e)
        {
            List.Clear();
            OrderList.Clear();
            var multiAsset = Hub.Accounts.SelectedMultiAssetAob.Value;
            foreach (var pw in multiAsset.AvgPositions)
                if (pw.Contract.BaseContract.GetAssetClass() == AssetClasses.Futures)
                    List.Add(
                        new HypoPosition(pw.Contract)
                        {
                            Qty = pw.Net.Volume
                        }
                    );
            Option<IAccountOrBlock> oaob = multiAsset.GetAob(AssetClasses.Futures);
            oaob                                
                .Map(aob => aob.Account)
                .IfSome(
                    account => {
                        foreach (var order in Client.Orders.Get())
                            if (
                                (order.CurrentState == OrderState.Working ||
                                 order.CurrentState == OrderState.Queued) &&
                                order.Quantity > order.Fills.TotalQuantity &&
                                order.Account.ID == account.ID &&
                                order.Contract.BaseContract.GetAssetClass() ==
                                AssetClasses.Futures)
                                OrderList.Add(
                                    new HypoOrder(order.Contract)
                                    {
                                        Qty = order.Quantity - order.Fills.TotalQuantity,
                                        Side = order.Side
                                    }
                                );
                    }
            );
            actRequestCalculations.Execute();
        }

        /// <summary>
        /// Each selected order becomes fills with a signed quantity, buy as positive and sell as
        /// negative (a sell of 3 gives -3). The fills are merged into positions and the order is
        /// removed, and a single calculation follows. The selection is copied because removing
        /// orders changes it.
        /// </summary>
        private void actWhatIfExecuted_Click(object sender, EventArgs e)
            {
            foreach (HypoOrder ho in new List<HypoOrder>(lvOrders.SelectedObjects))
                {
                WhatIfExecuted(GetFills(Client.Contracts.Get(ho.Symbol), ho.Qty * (ho.Side.IsBuySide() ? 1 : -1)));
                OrderList.Remove(ho);
                }
            actRequestCalculations.Execute();
            }

        /// <summary>
        /// A compound contract yields one fill per leg scaled by the order quantity: a leg quantity
        /// of -1 with qty 2 yields -2. Any other contract yields one fill.
        /// </summary>
        [NotNull]
        private IEnumerable<HypoFill> GetFills([NotNull] IContract contract, int qty)
            {
            if (contract.IsCompound)
                {
                foreach (Leg leg in contract.Legs)
                    {
                    yield return new HypoFill
                    {
                        Contract = leg.Contract,
                        Qty = leg.Quantity * qty
                    };
                    }
                }
            else
                yield return new HypoFill
                {
                    Contract = contract,
                    Qty = qty
                };
            }

        /// <summary>
        /// Each fill adds to the position with the same symbol, or to a new one: 5 plus a fill of
        /// -3 leaves 2. A position that reaches zero stays listed, though calculation skips zero
        /// quantities. Changed tells the list that the item was modified in place.
        /// </summary>
        private void WhatIfExecuted([NotNull] IEnumerable<HypoFill> hypoFills)
            {
            foreach (HypoFill hypoFill in hypoFills)
                {
                HypoPosition pos = List.Find(x => x.Symbol == hypoFill.Contract.Symbol);
                if (pos == null)
                    {
                    pos = new HypoPosition(hypoFill.Contract);
                    List.Add(pos);
                    }
                pos.Qty += hypoFill.Qty;
                List.Changed(pos);
                }
            }

        /// <summary>
        /// An unnamed portfolio is routed to Save As. The saved entry is a separate copy built by
        /// Store, so it shares no objects with Current. It replaces any entry whose name matches
        /// case-insensitively.
        /// </summary>
        private void actSavePortfolio_Click(object sender, EventArgs e)
            {
            if (string.IsNullOrEmpty(Current.Name))
                {
                actSavePortfolioAs.Execute();
                return;
                }
            Store(Current);
            var pd = new PortfolioDescription { Name = Current.Name };
            Store(pd);
            MarginCalculatorConfig.Instance.Portfolios.RemoveAll(x => string.Compare(x.Name, pd.Name, true) == 0);
            MarginCalculatorConfig.Instance.Portfolios.Add(pd);
            }

        /// <summary>
        /// Removes entries whose name equals Current.Name with a case-sensitive comparison, then
        /// starts a new empty portfolio.
        /// </summary>
        private void actDeletePortfolio_Click(object sender, EventArgs e)
            {
            if (!string.IsNullOrEmpty(Current.Name))
                MarginCalculatorConfig.Instance.Portfolios.RemoveAll(x => x.Name == Current.Name);
            actNewPortfolio.Execute();
            }

        /// <summary>
        /// The lists are loaded with clones of the saved item, and Current becomes a fresh
        /// description with the same name filled from the lists. Later edits therefore stay out of
        /// the saved entry until it is saved again. An unknown name starts a new portfolio.
        /// </summary>
        private void actPortfolioList_CaseClick([NotNull] BRIRETO.WinForms.ActionList.Action sender, object Case)
            {
            var selName = (string)Case;
            var item = MarginCalculatorConfig.Instance.Portfolios.Find(x => string.Compare(x.Name, selName, true) == 0);
            if (item != null)
                {
                Apply(item);
                Current = new PortfolioDescription { Name = item.Name };
                Store(Current);
                }
            else
                actNewPortfolio.Execute();
            }

        /// <summary>
        /// The dialog is prefilled with the current name and offers the existing names. An empty
        /// result cancels; otherwise Current is renamed and saved, overwriting any entry with the
        /// same name.
        /// </summary>
        private void actSavePortfolioAs_Click(object sender, EventArgs e)
            {
            var existingNames = MarginCalculatorConfig.Instance.Portfolios.ConvertAll(x => x.Name);
            var name = BRIRETO.WinForms.Dialogs.InputBox.ExecuteLocalized(
                "Save Portfolio",
                "Enter or select name:",
                Current.Name,
                existingNames,
                false
            );
            if (string.IsNullOrEmpty(name))
                return;
            Current.Name = name;
            actSavePortfolio.Execute();
            }

        /// <summary>
        /// Clears both lists through Apply and deselects the drop-down entry.
        /// </summary>
        private void actNewPortfolio_Click(object sender, EventArgs e)
            {
            Current = new PortfolioDescription();
            Apply(Current);
            actPortfolioList.SelectedCase = null;
            }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
            {
            // Releases the designer's component container, which owns the context menu strip.
            if (disposing && (components != null))
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        /// <summary>
        /// Designer layout. It wires actRequestCalculations to actCalculate_Click and the action
        /// list's Update event to actionList_Update, and gives both list views the shared context
        /// menu.
        /// </summary>
        private void InitializeComponent()
            {
            this.components = new System.ComponentModel.Container();
            BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoPositionExtView hypoPositionExtView1 = new BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoPositionExtView();
            BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoOrderExtView hypoOrderExtView1 = new BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoOrderExtView();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarginCalculatorPanel));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbRiskValue = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbTotalInit = new System.Windows.Forms.TextBox();
            this.tbTotalMaint = new System.Windows.Forms.TextBox();
            this.tbInitial = new System.Windows.Forms.TextBox();
            this.lblInitial = new System.Windows.Forms.Label();
            this.tbMaint = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.groupListActions = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actAddPos = new BRIRETO.WinForms.ActionList.Action();
            this.actRemovePos = new BRIRETO.WinForms.ActionList.Action();
            this.actAddOrder = new BRIRETO.WinForms.ActionList.Action();
            this.actRemoveOrder = new BRIRETO.WinForms.ActionList.Action();
            this.actImport = new BRIRETO.WinForms.ActionList.Action();
            this.actWhatIfExecuted = new BRIRETO.WinForms.ActionList.Action();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lvPositions = new BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoPositionExtListView();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lvOrders = new BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoOrderExtListView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tbPreTradeCashReq = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupPortfolios = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actNewPortfolio = new BRIRETO.WinForms.ActionList.Action();
            this.actSavePortfolio = new BRIRETO.WinForms.ActionList.Action();
            this.actSavePortfolioAs = new BRIRETO.WinForms.ActionList.Action();
            this.actDeletePortfolio = new BRIRETO.WinForms.ActionList.Action();
            this.actPortfolioList = new BRIRETO.WinForms.ActionList.Action();
            this.groupCalculations = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actRequestCalculations = new BRIRETO.WinForms.ActionList.Action();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupCalculations);
            this.actionList.ActionGroups.Add(this.groupListActions);
            this.actionList.ActionGroups.Add(this.groupPortfolios);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbRiskValue);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbTotalInit);
            this.groupBox1.Controls.Add(this.tbTotalMaint);
            this.groupBox1.Controls.Add(this.tbInitial);
            this.groupBox1.Controls.Add(this.lblInitial);
            this.groupBox1.Controls.Add(this.tbMaint);
            this.groupBox1.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tbRiskValue
            // 
            resources.ApplyResources(this.tbRiskValue, "tbRiskValue");
            this.tbRiskValue.Name = "tbRiskValue";
            this.tbRiskValue.ReadOnly = true;
            this.tbRiskValue.TabStop = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbTotalInit
            // 
            resources.ApplyResources(this.tbTotalInit, "tbTotalInit");
            this.tbTotalInit.Name = "tbTotalInit";
            this.tbTotalInit.ReadOnly = true;
            this.tbTotalInit.TabStop = false;
            // 
            // tbTotalMaint
            // 
            resources.ApplyResources(this.tbTotalMaint, "tbTotalMaint");
            this.tbTotalMaint.Name = "tbTotalMaint";
            this.tbTotalMaint.ReadOnly = true;
            this.tbTotalMaint.TabStop = false;
            // 
            // tbInitial
            // 
            resources.ApplyResources(this.tbInitial, "tbInitial");
            this.tbInitial.Name = "tbInitial";
            this.tbInitial.ReadOnly = true;
            this.tbInitial.TabStop = false;
            // 
            // lblInitial
            // 
            resources.ApplyResources(this.lblInitial, "lblInitial");
            this.lblInitial.Name = "lblInitial";
            // 
            // tbMaint
            // 
            resources.ApplyResources(this.tbMaint, "tbMaint");
            this.tbMaint.Name = "tbMaint";
            this.tbMaint.ReadOnly = true;
            this.tbMaint.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // groupListActions
            // 
            this.groupListActions.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actAddPos,
            this.actRemovePos,
            this.actAddOrder,
            this.actRemoveOrder,
            this.actImport,
            this.actWhatIfExecuted});
            this.groupListActions.Name = "groupListActions";
            resources.ApplyResources(this.groupListActions, "groupListActions");
            // 
            // actAddPos
            // 
            this.actAddPos.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Add;
            this.actAddPos.IsLocal = true;
            this.actAddPos.Name = "actAddPos";
            resources.ApplyResources(this.actAddPos, "actAddPos");
            this.actAddPos.Click += new System.EventHandler(this.actAddPos_Click);
            // 
            // actRemovePos
            // 
            this.actRemovePos.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Remove;
            this.actRemovePos.IntroductionDate = new System.DateTime(2011, 10, 11, 22, 32, 21, 846);
            this.actRemovePos.IsLocal = true;
            this.actRemovePos.Name = "actRemovePos";
            resources.ApplyResources(this.actRemovePos, "actRemovePos");
            this.actRemovePos.Click += new System.EventHandler(this.actRemovePos_Click);
            // 
            // actAddOrder
            // 
            this.actAddOrder.IntroductionDate = new System.DateTime(2011, 10, 20, 17, 16, 38, 322);
            this.actAddOrder.Name = "actAddOrder";
            resources.ApplyResources(this.actAddOrder, "actAddOrder");
            this.actAddOrder.Click += new System.EventHandler(this.actAddOrder_Click);
            // 
            // actRemoveOrder
            // 
            this.actRemoveOrder.IntroductionDate = new System.DateTime(2011, 10, 20, 17, 16, 59, 232);
            this.actRemoveOrder.IsLocal = true;
            this.actRemoveOrder.Name = "actRemoveOrder";
            resources.ApplyResources(this.actRemoveOrder, "actRemoveOrder");
            this.actRemoveOrder.Click += new System.EventHandler(this.actRemoveOrder_Click);
            // 
            // actImport
            // 
            this.actImport.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Paste;
            this.actImport.IntroductionDate = new System.DateTime(2011, 11, 1, 15, 53, 2, 193);
            this.actImport.IsLocal = true;
            this.actImport.Name = "actImport";
            resources.ApplyResources(this.actImport, "actImport");
            this.actImport.Click += new System.EventHandler(this.actImport_Click);
            // 
            // actWhatIfExecuted
            // 
            this.actWhatIfExecuted.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Breakout;
            this.actWhatIfExecuted.IntroductionDate = new System.DateTime(2011, 11, 1, 15, 59, 58, 793);
            this.actWhatIfExecuted.IsLocal = true;
            this.actWhatIfExecuted.Name = "actWhatIfExecuted";
            resources.ApplyResources(this.actWhatIfExecuted, "actWhatIfExecuted");
            this.actWhatIfExecuted.Click += new System.EventHandler(this.actWhatIfExecuted_Click);
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.groupBox2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupBox3);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lvPositions);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // lvPositions
            // 
            this.lvPositions.AllowColumnReorder = true;
            ((BRIRETO.WinForms.ExtListView.EditableListView<BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoPosition, BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoPositionExtList, BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoPositionExtView>)(this.lvPositions)).ColumnView = hypoPositionExtView1;
            this.lvPositions.ContextMenuStrip = this.contextMenuStrip;
            ((BRIRETO.WinForms.ExtListView.BaseExtListView<BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoPosition, BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoPositionExtList>)(this.lvPositions)).CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
            resources.ApplyResources(this.lvPositions, "lvPositions");
            this.lvPositions.FullRowSelect = true;
            this.lvPositions.Name = "lvPositions";
            this.lvPositions.OwnerDraw = true;
            ((BRIRETO.WinForms.ExtListView.BaseExtListView<BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoPosition, BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoPositionExtList>)(this.lvPositions)).SelectedObject = null;
            ((BRIRETO.WinForms.ExtListView.BaseExtListView<BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoPosition, BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoPositionExtList>)(this.lvPositions)).SortColumn = "HypoPosition";
            ((BRIRETO.WinForms.ExtListView.BaseExtListView<BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoPosition, BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoPositionExtList>)(this.lvPositions)).SortReverse = false;
            this.lvPositions.UseCompatibleStateImageBehavior = false;
            this.lvPositions.View = System.Windows.Forms.View.Details;
            this.lvPositions.VirtualMode = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lvOrders);
            this.groupBox3.Controls.Add(this.panel1);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // lvOrders
            // 
            this.lvOrders.AllowColumnReorder = true;
            ((BRIRETO.WinForms.ExtListView.EditableListView<BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoOrder, BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoOrderExtList, BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoOrderExtView>)(this.lvOrders)).ColumnView = hypoOrderExtView1;
            this.lvOrders.ContextMenuStrip = this.contextMenuStrip;
            ((BRIRETO.WinForms.ExtListView.BaseExtListView<BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoOrder, BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoOrderExtList>)(this.lvOrders)).CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
            resources.ApplyResources(this.lvOrders, "lvOrders");
            this.lvOrders.FullRowSelect = true;
            this.lvOrders.Name = "lvOrders";
            this.lvOrders.OwnerDraw = true;
            ((BRIRETO.WinForms.ExtListView.BaseExtListView<BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoOrder, BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoOrderExtList>)(this.lvOrders)).SelectedObject = null;
            ((BRIRETO.WinForms.ExtListView.BaseExtListView<BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoOrder, BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoOrderExtList>)(this.lvOrders)).SortColumn = "HypoOrder";
            ((BRIRETO.WinForms.ExtListView.BaseExtListView<BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoOrder, BRIRETO.Clients.WinForms.Panels.MarginCalculator.HypoOrderExtList>)(this.lvOrders)).SortReverse = false;
            this.lvOrders.UseCompatibleStateImageBehavior = false;
            this.lvOrders.View = System.Windows.Forms.View.Details;
            this.lvOrders.VirtualMode = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tbPreTradeCashReq);
            this.panel1.Controls.Add(this.label4);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // tbPreTradeCashReq
            // 
            resources.ApplyResources(this.tbPreTradeCashReq, "tbPreTradeCashReq");
            this.tbPreTradeCashReq.Name = "tbPreTradeCashReq";
            this.tbPreTradeCashReq.ReadOnly = true;
            this.tbPreTradeCashReq.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // groupPortfolios
            // 
            this.groupPortfolios.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actNewPortfolio,
            this.actSavePortfolio,
            this.actSavePortfolioAs,
            this.actDeletePortfolio,
            this.actPortfolioList});
            this.groupPortfolios.Name = "groupPortfolios";
            resources.ApplyResources(this.groupPortfolios, "groupPortfolios");
            // 
            // actNewPortfolio
            // 
            this.actNewPortfolio.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Portfolio;
            this.actNewPortfolio.IntroductionDate = new System.DateTime(2011, 11, 1, 20, 33, 54, 145);
            this.actNewPortfolio.IsLocal = true;
            this.actNewPortfolio.Name = "actNewPortfolio";
            resources.ApplyResources(this.actNewPortfolio, "actNewPortfolio");
            this.actNewPortfolio.Click += new System.EventHandler(this.actNewPortfolio_Click);
            // 
            // actSavePortfolio
            // 
            this.actSavePortfolio.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Save2;
            this.actSavePortfolio.IntroductionDate = new System.DateTime(2011, 11, 1, 20, 10, 58, 860);
            this.actSavePortfolio.IsLocal = true;
            this.actSavePortfolio.Name = "actSavePortfolio";
            resources.ApplyResources(this.actSavePortfolio, "actSavePortfolio");
            this.actSavePortfolio.Click += new System.EventHandler(this.actSavePortfolio_Click);
            // 
            // actSavePortfolioAs
            // 
            this.actSavePortfolioAs.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.SaveAs;
            this.actSavePortfolioAs.IntroductionDate = new System.DateTime(2011, 11, 1, 20, 33, 1, 421);
            this.actSavePortfolioAs.IsLocal = true;
            this.actSavePortfolioAs.Name = "actSavePortfolioAs";
            resources.ApplyResources(this.actSavePortfolioAs, "actSavePortfolioAs");
            this.actSavePortfolioAs.Click += new System.EventHandler(this.actSavePortfolioAs_Click);
            // 
            // actDeletePortfolio
            // 
            this.actDeletePortfolio.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Delete;
            this.actDeletePortfolio.IntroductionDate = new System.DateTime(2011, 11, 1, 20, 11, 14, 722);
            this.actDeletePortfolio.IsLocal = true;
            this.actDeletePortfolio.Name = "actDeletePortfolio";
            resources.ApplyResources(this.actDeletePortfolio, "actDeletePortfolio");
            this.actDeletePortfolio.Click += new System.EventHandler(this.actDeletePortfolio_Click);
            // 
            // actPortfolioList
            // 
            this.actPortfolioList.HasCases = true;
            this.actPortfolioList.IntroductionDate = new System.DateTime(2011, 11, 1, 20, 10, 34, 444);
            this.actPortfolioList.IsLocal = true;
            this.actPortfolioList.Name = "actPortfolioList";
            resources.ApplyResources(this.actPortfolioList, "actPortfolioList");
            this.actPortfolioList.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actPortfolioList_CaseClick);
            // 
            // groupCalculations
            // 
            this.groupCalculations.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actRequestCalculations});
            this.groupCalculations.Name = "groupCalculations";
            resources.ApplyResources(this.groupCalculations, "groupCalculations");
            // 
            // actRequestCalculations
            // 
            this.actRequestCalculations.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.CalculatorHS;
            this.actRequestCalculations.IntroductionDate = new System.DateTime(2011, 11, 1, 20, 12, 1, 85);
            this.actRequestCalculations.Name = "actRequestCalculations";
            resources.ApplyResources(this.actRequestCalculations, "actRequestCalculations");
            this.actRequestCalculations.Click += new System.EventHandler(this.actCalculate_Click);
            // 
            // MarginCalculatorPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStrip;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.groupBox1);
            this.Name = "MarginCalculatorPanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

            }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbInitial;
        private System.Windows.Forms.Label lblInitial;
        private System.Windows.Forms.TextBox tbMaint;
        private System.Windows.Forms.Label label1;
        private BRIRETO.WinForms.ActionList.ActionGroup groupListActions;
        private BRIRETO.WinForms.ActionList.Action actAddPos;
        private BRIRETO.WinForms.ActionList.Action actRemovePos;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox groupBox2;
        /// <summary>
        /// Its List is the positions collection exposed as List; it runs in virtual mode with owner
        /// drawing.
        /// </summary>
        private HypoPositionExtListView lvPositions;
        private System.Windows.Forms.GroupBox groupBox3;
        private HypoOrderExtListView lvOrders;
        private BRIRETO.WinForms.ActionList.Action actAddOrder;
        private BRIRETO.WinForms.ActionList.Action actRemoveOrder;
        private BRIRETO.WinForms.ActionList.Action actImport;
        private BRIRETO.WinForms.ActionList.Action actWhatIfExecuted;
        private BRIRETO.WinForms.ActionList.ActionGroup groupPortfolios;
        private BRIRETO.WinForms.ActionList.Action actPortfolioList;
        private BRIRETO.WinForms.ActionList.Action actSavePortfolio;
        private BRIRETO.WinForms.ActionList.Action actDeletePortfolio;
        private BRIRETO.WinForms.ActionList.ActionGroup groupCalculations;
        /// <summary>
        /// Executed from code after contract resolution, import and what-if, as well as from its
        /// button.
        /// </summary>
        private BRIRETO.WinForms.ActionList.Action actRequestCalculations;
        private BRIRETO.WinForms.ActionList.Action actSavePortfolioAs;
        private BRIRETO.WinForms.ActionList.Action actNewPortfolio;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbTotalInit;
        private System.Windows.Forms.TextBox tbTotalMaint;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbRiskValue;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox tbPreTradeCashReq;
        private System.Windows.Forms.Label label4;

        #endregion
    }
}
