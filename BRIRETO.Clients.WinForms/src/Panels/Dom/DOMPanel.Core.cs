using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Internal;
using BRIRETO.Api.Subscriptions.Doms;
using BRIRETO.Api.Subscriptions.Histograms;
using BRIRETO.Api.Subscriptions.Price;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Strategy;
using BRIRETO.Clients.WinForms.Classes.Strategy.Management;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.SPHeader;
using GUI = BRIRETO.Clients.WinForms.Classes.Global.Global;

namespace BRIRETO.Clients.WinForms.Panels.Dom
{
    /// <summary>
    /// The state of the depth-of-market panel: the contract and account it trades, its options,
    /// the subscriptions it holds and the OCO/OSO order being built from two clicks.
    /// </summary>
    public partial class DOMPanel
    {
        private static readonly TimeSpan CenterTimeOutInterval = TimeSpan.FromSeconds(3);

        private IContainer components;
        private DomOptions _options = (DomOptions)GUI.GlobalConfig.DefaultDomOptions.Clone();
        private IAccountOrBlock _account;
        private bool _linkToQuotes;

        private readonly StrategyUIHost _strategyHost = new StrategyUIHost();
        private readonly ISnapshotEvent _snapshotEvent = ApiUiStaticAccess.SnapshotEvent;
        private readonly IRaiseSnapshotEvent _raiseSnapshotEvent = ApiUiStaticAccess.RaiseSnapshotEvent;
        private readonly Dictionary<int, string> _prices = new Dictionary<int, string>();

        private IDomSubscription _domSub;
        private IPriceSubscription _priceSub;
        private IHistogramSubscription _histSub;

        private System.Windows.Forms.Timer _timer;
        private System.Windows.Forms.Timer _xxxReleaseTimer;
        private NumberPad _numberPad;
        private NumericUpDown _lastActiveNumpadDest;
        private HeaderSection _sectionBids, _sectionAsks, _sectionHist;

        private int _scroll;
        private DateTime _nextScroll;
        private DateTime _lastCenter = DateTime.Now;
        private readonly TimeSpan _scrollInterval = TimeSpan.FromMilliseconds(100);

        private bool _DOMNeedsUpdate;
        private DateTime _lastDOMUpdate;
        private readonly TimeSpan _DOMUpdateInterval = TimeSpan.FromMilliseconds(100);

        private bool _OCO, _OSO;
        private UINewOrderDraft _OCOOrder, _OSOOrder;
        private int _OCOIndex, _OSOIndex;

        private double _breakevenBase, _breakevenFactorCur, _breakevenFactorPts, _breakevenPrice;

        private ScaleStrategyContext _lastContext;
        private int _nextScaleQty;
        private int _hotQty = int.MinValue;
        private double _oldPrice;
        private string _oldTooltip;

        public event SendOrderEvent SendOrder;

        public DOMPanel()
        {
            InitializeComponent();

            _strategyHost.AssignAction(actStrategy);
            _strategyHost.Update += StrategyHost_Update;
            GUI.GlobalConfig.QuoteCustomPriceFormat.Changed += QuoteCustomPriceFormat_Changed;
            domOptionsControl.XxxReleaseTimeChanged += (s, e) => UpdateXxxReleaseTimer();
            Application.Idle += Application_Idle;

            actBreakevenType.Cases = new[] { BracketPriceType.FactorInPoints, BracketPriceType.FactorInCurrency, BracketPriceType.ExactPrice };
        }

        /// <summary>The static factory named by the BusinessPanel attribute: the contract and account are asked first (DOMStartupDialog).</summary>
        public static BasePanel CreateNewView(BasePanel original) => Create(DomOptions.Get(string.Empty, false), true, false);

        private IGFAdminClient Client => GUI.Client;

        private bool IsConnected => Client?.Connection.Aggregate.IsConnected == true;

        public DomOptions Options
        {
            get => _options;
            set => AssignOptions(value, false);
        }

        public IContract Contract { get; private set; }

        public IAccountOrBlock Account
        {
            get => _account;
            set
            {
                if (_account == value)
                    return;
                _account = value;
                if (IsConnected && Contract != null && value != null)
                {
                    UpdatePosition();
                    RebuildOrders();
                }
                UpdateUI();
            }
        }

        public bool LinkToQuotes
        {
            get => _linkToQuotes;
            set
            {
                _linkToQuotes = value;
                if (value && Hub.Instance.SelectedContract.Value != null)
                    ChangeContractTo(Hub.Instance.SelectedContract.Value);
            }
        }

        /// <summary>Scrolling direction while a mouse button is held on a header or at the ladder's edge.</summary>
        private new int Scroll
        {
            set
            {
                if (_scroll == value)
                    return;
                _scroll = value;
                _nextScroll = DateTime.Now;
            }
        }

        /// <summary>No scrolling for a while: the ladder may be brought back to the last price.</summary>
        private bool CenterTimeOut => DateTime.Now - _lastCenter > CenterTimeOutInterval;

        private static bool IsSubscribable(IContract contract) => contract != null && contract.IsSubscribable;

        private void SetContract(IContract contract)
        {
            if (contract == null || contract.ID == Contract?.ID)
                return;

            if (Contract != null)
                Unsubscribe();

            Contract = contract;
            _prices.Clear();
            Options.StartupContract = contract.Symbol;
            Options.StartupBaseContract = contract.BaseContract?.Symbol ?? string.Empty;
            Options.ExpirationDate = contract.HasExpiration ? contract.ExpirationDate : DateTime.MaxValue;

            DOMList.Step = contract.TickSize > 0 ? contract.TickSize : 1;
            DOMList.Clean();
            DOMList.LastPrice.Value = DOMList.BidPrice.Value = DOMList.AskPrice.Value = 0;
            DOMList.HighPrice.Value = DOMList.LowPrice.Value = DOMList.PosPrice.Value = 0;
            ClearOCO();
            ClearOSO();

            _strategyHost.Contract = contract;
            domOptionsControl.Initialize(this, Options, contract, true);
            CheckAccountAsset();
            ReloadAccounts();

            if (ShowStatus)
                Subscribe();

            ApplyOptions();
            ProcessLastPrice(false);
            DOMList.CenterPrice();
            RaiseSnapshot(contract);
        }

        private void ClearContract()
        {
            if (Contract != null)
                Unsubscribe();
            Contract = null;
            _prices.Clear();
            DOMList.Clean();
            DOMList.LeftOrders.Clear();
            DOMList.RightOrders.Clear();
            DOMList.LeftPhantoms.Clear();
            DOMList.RightPhantoms.Clear();
            DOMList.LastPrice.Value = DOMList.BidPrice.Value = DOMList.AskPrice.Value = 0;
            ClearOCO();
            ClearOSO();
            UpdateUI();
            DOMList.Invalidate();
        }

        private void Subscribe()
        {
            if (!IsConnected || !IsSubscribable(Contract))
                return;
            if (_priceSub == null)
                _priceSub = Client.Subscriptions.Price.Subscribe(Contract.ID);
            if (_domSub == null)
                _domSub = Client.Subscriptions.Dom.Subscribe(Contract.ID);
            CheckHistogramSubscription(true);
        }

        private void Unsubscribe()
        {
            _domSub?.Unsubscribe();
            _domSub = null;
            _priceSub?.Unsubscribe();
            _priceSub = null;
            CheckHistogramSubscription(false);
        }

        /// <summary>Keeps an account of the contract's asset class selected.</summary>
        private void CheckAccountAsset()
        {
            if (Contract == null)
                return;
            var available = AvailableAccountsSeparated.ToList();
            if (Account == null || !available.Contains(Account))
                Account = available.FirstOrDefault() ?? Account;
        }

        private void AllocationBlocks_OnPropertyChanged()
        {
            if (!IsConnected)
                return;
            if (Account != null && Account.IsBlock)
                Account = Hub.Accounts.FindAccount(Account.Spec);
            ReloadAccounts();
        }

        private void UpdateUI()
        {
            HeaderText = Contract == null
                ? Category
                : Contract.Symbol + (Account != null ? " - " + Account.DisplayName : string.Empty);
            var increment = Math.Max(1, Account?.MinQty ?? 1);
            nudQty.Increment = nudScaleQty.Increment = increment;
            nudQty.Maximum = nudScaleQty.Maximum = Math.Max(increment, Hub.Instance.MaxOrderQty);
            ResizeHeaders();
        }

        private void OnConfigured(object sender, EventArgs e)
        {
            if (IsConnected)
                ReloadAccounts();
        }

        private void QuoteCustomPriceFormat_Changed(object sender, EventArgs e)
        {
            _prices.Clear();
            DOMList.Invalidate();
        }

        private void StrategyHost_Update(object sender, EventArgs e)
        {
            UpdateStrategyConfig(true);
        }

        private void UpdateXxxReleaseTimer()
        {
            StopXxxReleaseTimer();
            if (!Options.XxxEnable || !Options.XxxReleaseTimeEnabled)
                return;
            var release = BRIRETO.Clients.WinForms.Controls.TimePicker.ConvertRelatedToRealTime(Options.XxxReleaseRelatedTime);
            if (release == null || release.Value <= DateTime.UtcNow)
                return;
            _xxxReleaseTimer = new System.Windows.Forms.Timer(components)
            {
                Interval = (int)Math.Min(int.MaxValue, Math.Max(1, (release.Value - DateTime.UtcNow).TotalMilliseconds))
            };
            _xxxReleaseTimer.Tick += (s, e) =>
            {
                StopXxxReleaseTimer();
                if (Options.XxxEnable && DOMList.LastPrice != 0)
                    PlaceXxxBracket(DOMList.LastPrice);
            };
            _xxxReleaseTimer.Start();
        }

        private void StopXxxReleaseTimer()
        {
            if (_xxxReleaseTimer == null)
                return;
            _xxxReleaseTimer.Stop();
            _xxxReleaseTimer.Dispose();
            _xxxReleaseTimer = null;
        }

        /// <summary>
        /// Colors the order cells (selected ones in the selection color) and the bid/ask cell of the
        /// first order of an OCO or OSO pair waiting for its second click.
        /// </summary>
        private bool DOMList_Highlighted(DOMColumn col, double price, ref System.Drawing.Color color)
        {
            var index = DOMList.GetPriceIndex(price);
            switch (col)
            {
                case DOMColumn.BuyOrder:
                case DOMColumn.SellOrder:
                    var list = col == DOMColumn.BuyOrder ? DOMList.LeftOrders : DOMList.RightOrders;
                    if (!list.TryGetValue(index, out var item) || !(item is OrderCell cell))
                        return false;
                    if (DOMList.ObjectSelected(cell))
                    {
                        color = System.Drawing.SystemColors.Highlight;
                        return true;
                    }
                    if (!Options.Colors.HighlightOrders)
                        return false;
                    var stopsOnly = cell.StopQuantity > 0 && cell.LimitQuantity == 0 && cell.MarketQuantity == 0;
                    color = col == DOMColumn.BuyOrder
                        ? (stopsOnly ? Options.Colors.OrdersBuyStopColor : Options.Colors.OrdersBuyColor).Color
                        : (stopsOnly ? Options.Colors.OrdersSellStopColor : Options.Colors.OrdersSellColor).Color;
                    return true;
                case DOMColumn.Bid:
                case DOMColumn.Ask:
                    if ((_OCO && index == _OCOIndex && (_OCOOrder.Side.IsBuySide() == (col == DOMColumn.Bid)))
                        || (_OSO && index == _OSOIndex && (_OSOOrder.Side.IsBuySide() == (col == DOMColumn.Bid))))
                    {
                        color = Options.Colors.OCO.Color;
                        return true;
                    }
                    return false;
                default:
                    return false;
            }
        }

        private LinkedOrders CreateLinkedOrdersWrapper(UINewOrderDraft[] drafts) =>
            new LinkedOrders(drafts[0], drafts.Skip(1).Where(d => d != null).ToList());

        /// <summary>A main order and the orders it sends once it fills (a bracket).</summary>
        private class LinkedOrders
        {
            public readonly UINewOrderDraft Main;
            public readonly IReadOnlyList<UINewOrderDraft> Linked;

            public LinkedOrders(UINewOrderDraft main, IReadOnlyList<UINewOrderDraft> linked)
            {
                Main = main;
                Linked = linked;
            }

            /// <summary>False when a target limit lies on the losing side of the main order's price.</summary>
            public bool CheckNegativeReward(DomOptions options)
            {
                var mainPrice = Main.Price;
                if (mainPrice == null)
                    return true;
                var buy = Main.Side.IsBuySide();
                return Linked.Where(d => d.Type == OrderType.Limit && d.Price != null)
                    .All(d => buy ? d.Price > mainPrice : d.Price < mainPrice);
            }
        }
    }
}
