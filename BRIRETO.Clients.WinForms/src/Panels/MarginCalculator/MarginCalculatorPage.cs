/*
 * Keeps a working list of hypothetical futures positions and orders in lvPositions and prices it
 * as a margin request for the selected account's futures account. The list is filled by hand, by
 * importing the account's live positions and working orders, or by loading a saved portfolio,
 * which is cloned in and then has its contracts resolved again. A calculation sends the enabled,
 * priced items through Client.Margin and records LastRequest and LastRequestID;
 * FillCalculationResults shows an outcome and clears both. Named portfolios live in
 * MarginCalculatorConfig.Instance.Portfolios, and _current tracks the one being edited.
 * actionList_Update recomputes which actions are enabled from connection, account, selection and
 * view mode.
 */
#region

using BRIRETO.WinForms.ExtList.Formats;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Legs;
using BRIRETO.Api.Margin.Calculation;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using static BRIRETO.Clients.WinForms.Classes.Hub;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Controls;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.WinForms.ActionList;
using LanguageExt;
using static LanguageExt.Prelude;

#endregion

namespace BRIRETO.Clients.WinForms.Panels.MarginCalculator
{
    public partial class MarginCalculatorPage : UserControl
    {
        #region Private fields

        /// <summary>
        /// Starts unnamed, so the first save falls through to save-as; Store copies the list into
        /// it on every save.
        /// </summary>
        PortfolioDescription _current = new PortfolioDescription();
        bool _portfolioViewMode;

        /// <summary>
        /// Read from the designer text after InitializeComponent, so turning view mode off can
        /// restore it.
        /// </summary>
        readonly string _defaultCaption;
        #endregion

        #region Public properties

        /// <summary>
        /// Информация о последнем запросе, текущем или прошедшем, None - если запроса не было подано
        /// </summary>
        [Browsable(false)]
        public Option<MarginCalculationRequest> LastRequest { get; private set; }

        /// <summary>
        /// Идентификатор последнего запроса, текущего или прошедшего, None - если запроса не было подано
        /// </summary>
        public Option<int> LastRequestID { get; private set; } = None;

        #endregion

        #region Public accessors

        /// <summary>
        /// Raised after each toggle of actComparePortfolio, carrying its new checked state.
        /// </summary>
        public event EventHandler<BRIRETO.WinForms.Classes.EventArgs<bool>> ComparePortfolio;

        /// <summary>
        /// In view mode the caption changes and the add, remove, calculate and compare actions are
        /// hidden; actionList_Update also disables them.
        /// </summary>
        [DefaultValue(false)]
        [Category("Appearance")]
        public bool PortfolioViewMode
        {
            get { return _portfolioViewMode; }
            set
            {
                // Acts only on a real change, so setting the same value causes no relayout.
                if (_portfolioViewMode != value)
                {
                    _portfolioViewMode = value;

                    gbCalculatorPage.Text = _portfolioViewMode ? Resources.Localize("Portfolio Compare") : _defaultCaption;

                    // Changing visibility of the following actions triggers client area resizing, that causes unwanted effects in Dock mode.
                    // Their visibility had better be adjusted AFTER title change
                    actComparePortfolio.Visible = actRequestCalculations.Visible = actAddPos.Visible = actRemovePos.Visible = actComparePortfolio.Visible = !_portfolioViewMode;
                }
            }
        }
        #endregion

        #region Client access

        /// <summary>
        /// Read through Global on each access rather than cached.
        /// </summary>
        ITalriTia Client => Global.Client;
        Api.Connection.IConnectionApi Connection => Client.Connection;

        #endregion

        #region Constructor

        public MarginCalculatorPage()
        {
            InitializeComponent();

            // Hidden at start; the PortfolioViewMode setter is the only place here that shows it
            // again, and only when the mode changes from true to false.
            actComparePortfolio.Visible = false;

            _defaultCaption = gbCalculatorPage.Text;
            lvPositions.EditorShown += LvPositionsEditorShown;
            lvPositions.EditorHidden += LvPositionsEditorHidden;
            // A request for a new row from the list goes through the same path as the Add action.
            lvPositions.CreateNewItemRequest += lvPositions_CreateNewItemRequest;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Replaces the list with clones of the portfolio's positions, then its orders, so edits
        /// never reach pd's own items; null collections and null entries are skipped. _current
        /// becomes pd itself, not a copy.
        /// </summary>
        public void Apply(PortfolioDescription pd)
        {
            _current = pd;
            lvPositions.List.Clear();

            // Create Positions in view mode
            lvPositions.List.AddRange(
                pd.Positions.NotNull()
                    .Where(x => x != null)
                    .Select(x => x.Clone()));

            // Create Orders in view mode
            lvPositions.List.AddRange(
                pd.Orders.NotNull()
                    .Where(x => x != null)
                    .Select(x => x.Clone())
                );


            // When disconnected, items stay as loaded and no calculation runs.
            if (Connection.Aggregate.IsConnected)
                ResolveContracts();
        }

        /// <summary>
        /// Overwrites pd's lists with fresh clones, so later edits in the view don't alter the
        /// stored portfolio.
        /// </summary>
        public void Store(PortfolioDescription pd)
        {
            pd.Positions = CloneHypoBase<HypoPosition>(lvPositions.FilteredList);
            pd.Orders = CloneHypoBase<HypoOrder>(lvPositions.List);
        }

        /// <summary>
        /// Keeps only items of type T and clones each one; for [position, order, position] with T =
        /// HypoOrder the result holds one cloned order.
        /// </summary>
        static List<T> CloneHypoBase<T>(IEnumerable<HypoBase> source) where T : HypoBase
        {
            return source
                .Select(item => item as T)
                .Where(item => item != null)
                .Select(x => x.Clone<T>())
                .ToList();
        }

        /// <summary>
        /// Empties the view and adds back a clone of each item only once its contract resolves to
        /// non-null; items that fail to resolve are dropped. The counter is raised before each
        /// resolve call and lowered in each callback, and the calculation runs when it returns to
        /// zero. An empty list issues no calls and so triggers no calculation.
        /// </summary>
        public void ResolveContracts()
        {
            var sourceList = new List<HypoBase>(lvPositions.FilteredList); // create a copy of lvPositions.FilteredList
            lvPositions.List.Clear(); // clear the view

            var requestCounter = 0;
            foreach (var item in sourceList)
            {
                ++requestCounter;
                var hb = item.Clone<HypoBase>();
                hb.ResolveContract(c =>
                {
                    if (c != null)
                        lvPositions.List.Add(hb); // restore the view

                    if (--requestCounter == 0)
                        actRequestCalculations.Execute();
                });
            }
        }

        void EmptyCalculationResults()
        {
            // The "..." placeholder marks totals as stale or pending.
            ResetCalculationResults("...");
        }

        void ResetCalculationResults(string text)
        {
            tbTotalInit.Text = text;
            tbTotalMaint.Text = text;
        }

        /// <summary>
        /// A null result shows zero in the current culture's currency format. Either way
        /// LastRequest and LastRequestID are cleared, marking no request as outstanding.
        /// </summary>
        public void FillCalculationResults(MarginCalculationResult result)
        {
            if (result != null)
            {
                tbTotalInit.Text = FormatPrice(result.InitialMarginRequirements);
                tbTotalMaint.Text = FormatPrice(result.MaintenanceMarginRequirements);
            }
            else
                ResetCalculationResults((0).ToString("c"));

            LastRequest = None;
            LastRequestID = None;
        }

        static string FormatPrice(double price)
        {
            return Singleton<MoneyFormatter>.Instance.Format(price);
        }

        #endregion

        #region Action handlers

        /// <summary>
        /// With no futures account the totals just show "...". Only items that are enabled, have a
        /// symbol and a non-zero quantity are sent; for example, one disabled position plus one
        /// order of quantity 0 sends nothing and shows zero totals. LastRequest is set even when
        /// the request is empty or fails validation.
        /// </summary>
        void actCalculate_Click(object sender, EventArgs e)
        {
            Hub.Accounts.SelectedMultiAssetAob.Value.GetAob(AssetClasses.Futures)
                .Map( aob => aob.Account )
                .Match(
                account =>
                {
                    var positions =
                        lvPositions.FilteredList
                            .Where(hb => hb.Enabled && hb.Symbol != null && hb.Qty != 0)
                            .ToList();

                    var hypoPositions = positions.OfType<HypoPosition>().Select(hp => hp.ToAPI()).ToList();
                    var hypoOrders = positions.OfType<HypoOrder>().Select(ho => ho.ToAPI()).ToList();

                    var request = new MarginCalculationRequest(account.ID, hypoPositions, hypoOrders);

                    LastRequest = Optional(request);
                    if (hypoPositions.Any() || hypoOrders.Any())
                    {
                        var error = Client.Margin.ValidateMarginCalculationRequest(request);
                        if (error != null)
                        {
                            // On a validation error the previous totals and LastRequestID are left
                            // as they were.
                            MessageDialog.AlertLocalized(this.FindForm(), "Cannot send Margin Calculator request: {0}", error);
                            return;
                        }
                        
                        EmptyCalculationResults();
                        LastRequestID = Client.Margin.RequestMarginCalculation(request);
                        return;
                    }

                    FillCalculationResults(null);
                },
                EmptyCalculationResults
        );
        }

        /// <summary>
        /// A blank enabled position is added and its editor opened straight away.
        /// </summary>
        void actAddPos_Click(object sender, EventArgs e)
        {
            EmptyCalculationResults();
            AddItem(new HypoPosition { Enabled = true });
        }

		/// <summary>
		/// Adds the item, selects it and opens the editor on the second column; if the editor did
		/// not show and the control is still alive, the item is taken back out. Exceptions are
		/// swallowed only while the control is being disposed.
		/// </summary>
		void AddItem(HypoBase item)
		{
			try
			{
				lvPositions.List.Add(item);
				lvPositions.SelectedObject = item;

				// The row is looked up by the item's index in List.
				ListViewItem listItem = lvPositions.Items[lvPositions.List.IndexOf(item)];
				var result = lvPositions.TryShowEditor(listItem, listItem.SubItems[1]);

				if (!result.Success
					&& !result.IsDisposed)
				{
					lvPositions.List.Remove(item);
					lvPositions.SelectedObjects.Clear();
				}
			}
			catch
			{
				if (!IsDisposed && !Disposing)
					throw;
			}
		}

        void actRemovePos_Click(object sender, EventArgs e)
        {
            RemovePositions(lvPositions.FilteredSelectedObjects);
        }

        void actRemoveAll_Click(object sender, EventArgs e)
        {
            RemovePositions(lvPositions.FilteredList);
        }

        /// <summary>
        /// The input is copied first because it may be the view's own list or selection, which
        /// changes as items are removed. Redraws are batched, and the totals are reset even if a
        /// removal throws.
        /// </summary>
        void RemovePositions(IEnumerable<HypoBase> lst)
        {
            lst = new List<HypoBase>(lst);

            lvPositions.SelectedObjects.Clear();
            lvPositions.BeginUpdate();
            try
            {
                foreach (HypoBase hb in lst)
                {
                    lvPositions.List.Remove(hb);
                }
            }
            finally
            {
                lvPositions.EndUpdate();
                EmptyCalculationResults();
            }
        }

        /// <summary>
        /// Runs on every action-list update, so enabled states always follow the connection, the
        /// selected account and the current selection.
        /// </summary>
        void actionList_Update(object sender, EventArgs e)
        {
            var isConnected = Connection.Aggregate.IsConnected;
            var hasItems = lvPositions.FilteredList.Any() && isConnected;
            var hasAccount = (Hub.Accounts.SelectedMultiAssetAob.Value?.GetAob(AssetClasses.Futures)).HasValue;

            lvPositions.Enabled = isConnected;
            actComparePortfolio.Enabled = !_portfolioViewMode;
            actAddPos.Enabled = !_portfolioViewMode && isConnected;
            // The placeholder new-item row cannot be removed.
            actRemovePos.Enabled = !_portfolioViewMode && lvPositions.SelectedObject != null && !(lvPositions.SelectedObject is HypoNewItem) && isConnected;
            actRemoveAll.Enabled = hasItems;

            actRequestCalculations.Enabled = !_portfolioViewMode && hasItems && hasAccount;
            actImport.Enabled = hasAccount == true && isConnected;
            actWhatIfExecuted.Enabled = lvPositions.SelectedObject is HypoOrder && isConnected;

            actNewPortfolio.Enabled = isConnected;

            // The portfolio list cases are rebuilt from the saved names on each update, and the
            // selection follows _current.Name.
            actPortfolioList.Cases = MarginCalculatorConfig.Instance.Portfolios.ConvertAll(x => x.Name);
            actPortfolioList.SelectedCase = _current.Name;
        }

        /// <summary>
        /// Replaces everything in the list with the account's futures net positions, then adds its
        /// working or suspended futures orders with unfilled quantity; an order for 10 with 4
        /// filled becomes a HypoOrder of 6. Ends with a calculation.
        /// </summary>
        void actImport_Click(object sender, EventArgs e)
        {
            lvPositions.List.Clear();

            foreach (var pos in Hub.Accounts.SelectedMultiAssetAob.Value.AvgPositions)
            {
                if (pos.Contract.BaseContract.GetAssetClass() == AssetClasses.Futures)
                    lvPositions.List.Add(new HypoPosition(pos.Contract) { Qty = pos.Net.Volume });
            }

            Hub.Accounts.SelectedMultiAssetAob.Value.GetAob(AssetClasses.Futures)
                .Map( aob => aob.Account )
                .IfSome(account =>
            {
                foreach (var order in Client.Orders.Get())
                {
                    if ((order.CurrentState == OrderState.Working || order.CurrentState == OrderState.Suspended 
                        )&& order.Quantity > order.Fills.TotalQuantity && order.Account.ID == account.ID &&
                        order.Contract.BaseContract.GetAssetClass() == AssetClasses.Futures)
                        lvPositions.List.Add(new HypoOrder(order.Contract) { Qty = (order.Quantity - order.Fills.TotalQuantity), Side = order.Side });
                }
            });

            actRequestCalculations.Execute();
        }

        /// <summary>
        /// Each selected order is turned into signed fills (buy positive, sell negative), applied
        /// to the positions and removed. The selection is copied first because removing orders
        /// changes it.
        /// </summary>
        void actWhatIfExecuted_Click(object sender, EventArgs e)
        {
            foreach (var hb in new List<HypoBase>(lvPositions.SelectedObjects))
            {
                if (hb is HypoOrder order)
                {
                    var contract = Client.Contracts.Get(order.Symbol);
                    WhatIfExecuted(GetFills(contract, order.Qty * (order.Side.IsBuySide() ? 1 : -1)));
                    lvPositions.List.Remove(order);
                }
            }
            actRequestCalculations.Execute();
        }

        /// <summary>
        /// A compound contract gives one fill per leg, scaled by the leg quantity: selling 3 (qty
        /// -3) of a spread with legs +1 and -1 gives fills of -3 and +3. Built lazily as an
        /// iterator.
        /// </summary>
        static IEnumerable<HypoFill> GetFills(IContract contract, int qty)
        {
            if (contract.IsCompound)
            {
                foreach (Leg l in contract.Legs)
                {
                    yield return new HypoFill { Contract = l.Contract, Qty = l.Quantity * qty };
                }
            }
            else
            {
                yield return new HypoFill { Contract = contract, Qty = qty };
            }
        }
        
        /// <summary>
        /// Each fill is added to the position with the same symbol, or to a new position if none
        /// exists; an existing +2 with a fill of -3 becomes -1.
        /// </summary>
        void WhatIfExecuted(IEnumerable<HypoFill> fills)
        {
            foreach(HypoFill fill in fills)
            {
                HypoBase hb = lvPositions.List.Find(x => x is HypoPosition && x.Symbol == fill.Contract.Symbol);

                if (hb == null)
                {
                    hb = new HypoPosition(fill.Contract);
                    lvPositions.List.Add(hb);
                }

                hb.Qty += fill.Qty;

                // Refresh the cell
                lvPositions.List.Changed(hb);
            }
        }
        #endregion

        #region Position editor handling

        /// <summary>
        /// Only the contract lookup editor is affected; it limits which contract kinds can be
        /// searched for the row.
        /// </summary>
        void LvPositionsEditorShown(ListViewItem ListItem, int ColumnIndex, Control Editor, ref bool ShowEditor, ref bool UseTextFromSubItem)
        {
            ContractLookup cl = Editor as ContractLookup;
            if (cl == null)
                return;


            cl.Request.Criteria.ContractKinds = GetContractKinds(ListItem).ToList();
        }

        /// <summary>
        /// Positions allow outrights (the contracts' kinds: futures and options) and strategies
        /// (spreads); orders also allow intermarket spreads, leg spreads and synthetic assets.
        /// </summary>
        IEnumerable<ContractKind> GetContractKinds(ListViewItem ListItem)
        {
            yield return ContractKind.Future;
            yield return ContractKind.Option;
            yield return ContractKind.Spread;

            if (ListItem.Tag is HypoOrder)
            {
                yield return ContractKind.IntermarketSpread;
                yield return ContractKind.LegSpread;
                yield return ContractKind.SyntheticAsset;
            }
        }

        /// <summary>
        /// A row left with neither contract nor symbol, such as a cancelled new row, is removed
        /// before the list is redrawn.
        /// </summary>
        void LvPositionsEditorHidden(ListViewItem ListItem, int ColumnIndex, Control Editor)
        {
            HypoBase hb = ListItem.Tag as HypoBase;
            if (hb != null)
            {
                if (hb.Contract == null && hb.Symbol == null)
                    lvPositions.List.Remove(hb);
            }

            lvPositions.RefreshList();
        }

        void lvPositions_CreateNewItemRequest(object sender, EventArgs e)
        {
            actAddPos.Execute();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Handles keys only while the list has focus: Delete removes the selection, and Ctrl+A
        /// selects all when the list isn't empty. WParam holds the key code and is combined with
        /// ModifierKeys so KeyEventArgs can report Control. The base call still runs, so normal key
        /// handling goes on.
        /// </summary>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            const int WM_KEYDOWN = 0x100;

            if (m.Msg == WM_KEYDOWN && lvPositions.Focused)
            {
                var keys = (Keys)((int)m.WParam | (int)ModifierKeys);
                var keyData = new KeyEventArgs(keys);

                if (keyData.KeyCode == Keys.Delete)
                {
                    actRemovePos.Execute();
                }
                else if (keyData.Control && keyData.KeyCode == Keys.A && lvPositions.FilteredList.Any())
                {
                    lvPositions.SelectAll();
                }
            }
            return base.ProcessKeyPreview(ref m);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // Tooltips are applied once the child controls exist.
            actionList.SetToolTips(Controls, controlsToolTip);
        }
        #endregion

        #region Portfolio operations

        /// <summary>
        /// An unnamed portfolio goes to save-as instead. The list is stored into _current and into
        /// a separate copy, which replaces any saved entry of the same name, so _current and the
        /// saved entry are never the same object.
        /// </summary>
        void actSavePortfolio_Click(object sender, EventArgs e)
        {
            if(string.IsNullOrEmpty(_current.Name))
            {
                actSavePortfolioAs.Execute();
                return;
            }

            Store(_current);

			var tosave = new PortfolioDescription { Name = _current.Name };
            Store(tosave);

            MarginCalculatorConfig.Instance.Portfolios.RemoveAll(x => string.Compare(x.Name, tosave.Name, true) == 0);
            MarginCalculatorConfig.Instance.Portfolios.Add(tosave);
        }

        /// <summary>
        /// Removes the named entry if there is one, then always starts a new empty portfolio.
        /// </summary>
        void actDeletePortfolio_Click(object sender, EventArgs e)
        {
            if(!string.IsNullOrEmpty(_current.Name))
            {
                MarginCalculatorConfig.Instance.Portfolios.RemoveAll(x => x.Name == _current.Name);
            }

            actNewPortfolio.Execute();
        }

        /// <summary>
        /// The lookup ignores case. After loading, _current becomes a fresh named copy so edits
        /// don't touch the saved entry until the next save; an unknown name starts a new portfolio.
        /// </summary>
        void actPortfolioList_CaseClick(BRIRETO.WinForms.ActionList.Action sender, object Case)
        {
            string selName = (string)Case;

            PortfolioDescription pd =
                MarginCalculatorConfig.Instance.Portfolios.Find(x => string.Compare(x.Name, selName, true) == 0);

            if (pd != null)
            {
                Apply(pd);
                _current = new PortfolioDescription { Name = pd.Name };
                Store(_current);
            }
            else
            {
                actNewPortfolio.Execute();
            }
        }

        /// <summary>
        /// Cancelling or entering an empty name aborts. Renaming and saving leaves any entry under
        /// the old name in place.
        /// </summary>
        void actSavePortfolioAs_Click(object sender, EventArgs e)
        {
            List<string> names = MarginCalculatorConfig.Instance.Portfolios.ConvertAll(x => x.Name);

            string nameToUse = InputBox.ExecuteLocalized("Save Portfolio", "Enter or select name:", _current.Name, names, false);
            if(string.IsNullOrEmpty(nameToUse))
                return;

            _current.Name = nameToUse;
            actSavePortfolio.Execute();
        }

        /// <summary>
        /// Apply with an empty portfolio clears the list; the list selection is cleared too.
        /// </summary>
        void actNewPortfolio_Click(object sender, EventArgs e)
        {
            _current = new PortfolioDescription();
            Apply(_current);
            actPortfolioList.SelectedCase = null;
        }

        void actComparePortfolio_Click(object sender, EventArgs e)
        {
            actComparePortfolio.Checked = !actComparePortfolio.Checked;
            OnComparePortfolio();
        }


        /// <summary>
        /// Drops the portfolio entries added below the separator last time, shows the separator
        /// only when portfolios exist, and adds one item per portfolio in ordinal name order.
        /// Sorting a copy leaves the saved order unchanged; the current portfolio's item is
        /// checked.
        /// </summary>
        void sbtnPortfolio_DropDownOpening(object sender, EventArgs e)
        {
            int firstMenuIndex = ddmPortfolio.Items.IndexOf(tssPortfolioListSeparator) + 1;
            for (int i = ddmPortfolio.Items.Count - 1; i >= firstMenuIndex; i--)
                ddmPortfolio.Items.RemoveAt(i);

            tssPortfolioListSeparator.Visible = MarginCalculatorConfig.Instance.Portfolios.Count > 0;

            var lst = new List<PortfolioDescription>(MarginCalculatorConfig.Instance.Portfolios);
            lst.Sort((x, y) => string.CompareOrdinal(x.Name, y.Name));

            foreach (PortfolioDescription pd in lst)
            {
                // Closure in C#
                string actionCase = pd.Name;
                ToolStripMenuItem item = new ToolStripMenuItem(actionCase, null, (s, evt) => actPortfolioList_CaseClick(null, actionCase));
                item.Checked = actionCase == _current.Name;
                ddmPortfolio.Items.Add(item);
            }
        }

        /// <summary>
        /// Reports the compare action's checked state to subscribers.
        /// </summary>
        protected virtual void OnComparePortfolio()
        {
            ComparePortfolio?.Invoke(this, new BRIRETO.WinForms.Classes.EventArgs<bool>(actComparePortfolio.Checked));
        }
        #endregion
    }
}
