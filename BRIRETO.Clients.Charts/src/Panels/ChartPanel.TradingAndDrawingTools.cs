/*
 * The rest of the chart panel, written from its callers (the piece that held it is lost): creating
 * a chart for a contract (new window, new tab, popup), the contract and its order options, the
 * trading state (account, position, trade mode, traced and preview orders and their painting,
 * sending simple, bracket, OCO and OSO chains), the strategy host and its events, drawing tools,
 * clipboard of drawing objects and reloading the sources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Charts.Custom.Strategy;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Details.Fibonacci;
using BRIRETO.Clients.Charts.Details.Lines;
using BRIRETO.Clients.Charts.Details.Shapes;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TradeMode;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtList.ListEventActions;
using Action = BRIRETO.WinForms.ActionList.Action;
using DrawingObjectList = BRIRETO.Clients.Charts.Profiles.DrawingObjectList;

namespace BRIRETO.Clients.Charts.Panels
{
    public partial class ChartPanel
    {
        private CrosshairOnMouse _crosshairBeforeTrading;

        #region Creation

        /// <summary>The static factory named by the BusinessPanel attribute: a chart of a contract the user picks.</summary>
        public static BasePanel CreateNewView(BasePanel original) => CreateNewViewForContract(original as ChartPanel, null);

        private static ChartPanel CreateNewViewForContract(ChartPanel original, IContract contract)
        {
            contract = contract ?? SelectContract();
            if (contract == null)
                return null;
            var panel = CreatePanel(contract, GetOptions(contract.Symbol, true, contract.ExpirationDate));
            if (original != null)
                panel.State = new ChartLoadState(original.State.Timeframe, original.State);
            return panel;
        }

        private static ChartPanel CreatePanel(IContract contract, DomOptions domOptions)
        {
            var panel = new ChartPanel();
            panel.Profile = ChartProfile.Default();
            panel.State = new ChartLoadState(ChartConfig.Instance.DefaultTimeframe);
            panel.DomOptions = domOptions;
            panel.Contract = contract;
            return panel;
        }

        /// <summary>A chart of the contract that is shown (visible) or hidden (not visible).</summary>
        private static ChartPanel FindPanel(IContract contract, bool visible) =>
            ViewManager.Manager.GetPanels<ChartPanel>().FirstOrDefault(p => p.ShowStatus == visible && p.Contract?.Symbol == contract.Symbol);

        private static DomOptions GetOptions(string symbol, bool chart, DateTime expDate) => DomOptions.Get(symbol, chart, expDate);

        private static string PriceToString(IContract contract, double value) => GlobalConfig.QuoteCustomPriceFormat.PriceToString(contract, value);

        #endregion

        #region Contract and options

        /// <summary>The contract of the master series; setting it loads the chart for that contract.</summary>
        public IContract Contract
        {
            get => (Profile?.MasterSeries?.ContractInfo as ContractInfo)?.Contract;
            set
            {
                if (value == null)
                    return;
                if (Profile?.MasterSeries == null)
                    return;
                Profile.MasterSeries.ContractInfo = DataHub.Instance[value];
                _strategyUiHost.Contract = value;
                CheckVolume();
                ReloadSources();
                _tracingService?.Reload();
                UpdateQty();
                UpdatePosition();
                UpdateStrategyHost();
                UpdateHeader();
            }
        }

        [XmlSerializable]
        public DomOptions DomOptions
        {
            get => _domOptions;
            set
            {
                _domOptions = value ?? new DomOptions();
                if (_numberPad != null)
                    _numberPad.Options = _domOptions;
            }
        }

        [XmlSerializable]
        public double HistogramSplitterRatio
        {
            get => 1.0 * splitHistogram.SplitterDistance / splitHistogram.Width;
            set
            {
                try
                {
                    splitHistogram.SplitterDistance = (int)(value * splitHistogram.Width);
                }
                catch { }
            }
        }

        private TradingChartConfig TradingChartConfig => _tradingChartConfig ?? (_tradingChartConfig = Profile.Extension.Get<TradingChartConfig>(null));

        private bool HistogramVisible => Profile?.HistogramVisible == true;

        private bool IgnoreNewBarAlert => actIgnoreNewBarAlert.Checked;

        private int DefaultQty => GlobalConfig.Favorites.GetDefaultQty(Contract, 1);

        private AxisY StockAreaAxisY => Profile.MasterSeries.MainSeries.AxisY;

        internal ChartBracketOrdersManager BracketOrdersManager => ChartBracketOrdersManager.Instance;

        #endregion

        #region Account and position

        /// <summary>The account (or allocation block) the chart trades for: the one of the options, else the first one available.</summary>
        public IAccountOrBlock AccountOrBlock
        {
            get
            {
                if (_accountOrBlock == null && ConnectionApi.IsConnected)
                    _accountOrBlock = Hub.Accounts.FindAccount(DomOptions.StartupAccount) ?? AvailableAccountsSeparated.FirstOrDefault();
                return _accountOrBlock;
            }
            set
            {
                if (_accountOrBlock == value)
                    return;
                _accountOrBlock = value;
                if (value != null)
                    DomOptions.StartupAccount = value.Spec;
                actAccount.SelectedCase = value;
                UpdateQty();
                _tracingService?.Reload();
                UpdatePosition();
            }
        }

        private IEnumerable<IAccountOrBlock> AvailableAccountsSeparated => Contract == null
            ? Hub.Accounts.AvailableAccountsSeparated
            : Hub.Accounts.GetAvailableAccountsSeparated(acc => AssetClassConditions.GetAssetClass(acc).HasFlag(AssetClassConditions.GetAssetClass(Contract)));

        private VolPrice AvgPos => Contract == null ? null : AccountOrBlock?.AvgPositions.GetPosition(Contract.PositionContract)?.Net;

        private bool IsTradingReady => ConnectionApi.IsConnected && Contract != null && AccountOrBlock != null && _tracingService?.Contract != null;

        #endregion

        #region Trade mode

        public bool TradingMode
        {
            get => _tradingMode;
            set
            {
                if (_tradingMode == value)
                    return;
                _tradingMode = value;
                actSwitchMode.Checked = value;
                ChartControl.NoMouse = value;
                ChartControl.HideCrosshair = TradingChartConfig.HideCrosshair;
                if (Profile != null && TradingChartConfig.HideCrosshair)
                {
                    if (value)
                    {
                        _crosshairBeforeTrading = Profile.CrosshairOnMouse;
                        Profile.CrosshairOnMouse = CrosshairOnMouse.Hidden;
                    }
                    else if (Profile.CrosshairOnMouse == CrosshairOnMouse.Hidden)
                        Profile.CrosshairOnMouse = _crosshairBeforeTrading;
                }
                if (!value)
                {
                    SelectedOrder = null;
                    ClearPreviewOrders();
                }
                ChartControl.InvalidateAll();
            }
        }

        private TracedOrder SelectedOrder
        {
            get => _selectedOrder;
            set => _selectedOrder = value;
        }

        private bool ShowTracedOrders => TracedOrdersEnabled && (TradingChartConfig.ShowOrders == ShowTracedOrdersMode.Always ||
                                                                TradingChartConfig.ShowOrders == ShowTracedOrdersMode.TradingMode && TradingMode);

        private void TradingRelatedInitialization()
        {
            _strategyUiHost.AssignAction(actStrategy);
            _strategyUiHost.Update += (s, e) =>
            {
                UpdateTradingConfig(true);
                UpdateQty();
            };
            actPnlMode.Cases = Enum.GetValues(typeof(PnLShowMode));
            RecreateTracingService();
        }

        private void RecreateTracingService()
        {
            if (_tracingService != null)
            {
                _tracingService.Changed -= TracingService_Changed;
                _tracingService.Dispose();
            }
            _tracingService = new TracingService(this);
            _tracingService.Changed += TracingService_Changed;
            _tracingService.Reload();
        }

        private void TracingService_Changed(object sender, EventArgs e)
        {
            ChartControl.InvalidateAll();
        }

        private void TradingChartConfig_Changed(object sender, EventArgs e)
        {
            ChartControl.InvalidateAll(true);
        }

        private void DisposeTradingRelated(bool disposing)
        {
            if (!disposing)
                return;
            if (_tradingChartConfig != null)
                _tradingChartConfig.Changed -= TradingChartConfig_Changed;
            _strategyUiHost.Dispose();
            StrategyHost?.Dispose();
            StrategyHost = null;
            if (_tracingService != null)
            {
                _tracingService.Changed -= TracingService_Changed;
                _tracingService.Dispose();
            }
        }

        /// <summary>The working order whose box is at the point (chart control coordinates).</summary>
        private TracedOrder FindTracedOrder(Point location)
        {
            if (!ShowTracedOrders)
                return null;
            var p = new Point(location.X - ChartControl.WorkingArea.Left, location.Y - ChartControl.WorkingArea.Top);
            return _tracingService.OrderList.FirstOrDefault(order => order.Bounds.Contains(p));
        }

        private void HighlightOrders(List<TracedOrder> orders)
        {
            TradingPreviewOrders.Clear();
            TradingPreviewOrders.AddRange(orders);
            ChartControl.InvalidateAll();
        }

        private void ClearPreviewOrders()
        {
            if (TradingPreviewOrders.Count == 0)
                return;
            TradingPreviewOrders.Clear();
            ChartControl.InvalidateAll();
        }

        /// <summary>A click at a price buys (or sells) with a limit order on the near side of the market, a stop order beyond it.</summary>
        private OrderType GetOrderTypeBySimplePrice(double price, bool buy, bool traced)
        {
            var master = Profile.MasterSeries;
            double offset = traced ? 0 : TradingChartConfig.StopOffset * master.ContractInfo.TickSize;
            double last = master.LastClose;
            bool stop = buy ? price > last + offset : price < last - offset;
            if (stop)
                return DomOptions.STPLMT ? OrderType.StopLimit : OrderType.Stop;
            if (DomOptions.Iceberg)
                return OrderType.Iceberg;
            return DomOptions.MIT ? OrderType.MarketIfTouched : OrderType.Limit;
        }

        /// <summary>An OCO pair is two orders of one side, a limit-like and a stop-like one.</summary>
        private bool IsOcoAvailable(OrderSide side, OrderType type) =>
            !_ocoMode || TradingPreviewOrders.All(order => order.OrderDraft.Side == side && order.OrderDraft.Type != type);

        /// <summary>
        /// Sends the orders: one alone, a main order with its take-profit and stop-loss (bracket) or
        /// any linked orders (OSO) as linked orders, two main orders as OCO. The sent orders join the
        /// traced orders.
        /// </summary>
        private void SendChain(List<TracedOrder> orders, bool oso)
        {
            ClearPreviewOrders();
            var drafts = orders.Select(order => order.OrderDraft as UINewOrderDraft).ToList();
            if (drafts.Count == 0 || drafts.Any(draft => draft == null))
                return;
            IReadOnlyList<IOrder> sent = null;
            if (drafts.Count == 1)
            {
                if (Hub.Orders.ConfirmOrders("Chart", drafts[0]))
                {
                    var order = Hub.Orders.SendOrder(drafts[0], false);
                    if (order != null)
                        sent = new[] { order };
                }
            }
            else if (oso || orders.Skip(1).Any(order => order.LinkedType != OrderLinkedType.Main))
            {
                ClearLinkedOrdersTimes(drafts.Skip(1).ToArray());
                if (Hub.Orders.ConfirmOrders(oso ? "OSO" : "Bracket", drafts.ToArray()))
                    Hub.Orders.SendLinkedOrders(drafts[0], DomOptions.OSOGroupingMethod, drafts.Skip(1).ToList()).IfSome(list => sent = list);
            }
            else if (Hub.Orders.ConfirmOrders("OCO", drafts.ToArray()))
                Hub.Orders.SendOCOOrders(false, drafts).IfSome(list => sent = list);
            if (sent == null)
                return;
            for (var i = 0; i < orders.Count && i < sent.Count; i++)
                orders[i].Order = sent[i];
            _tracingService.Add(orders.Where(order => order.Order != null).ToList());
        }

        private void ModifyQty(TracedOrder order)
        {
            var editor = new DOMQty(order.Qty, order, GetQtyIncrement(AccountOrBlock), Hub.Instance.MaxOrderQty);
            editor.Finished += qtyEditor_OnFinished;
            var location = ChartControl.PointToScreen(new Point(ChartControl.WorkingArea.Left + order.QtyRect.Left, ChartControl.WorkingArea.Top + order.QtyRect.Top));
            editor.SetDesktopLocation(location.X, location.Y);
            editor.Run();
        }

        /// <summary>Paints the average position line, the traced orders and, in trade mode, the orders about to be sent.</summary>
        private void OnCustomPaint(object sender, CustomPaintArgs e)
        {
            if (e.Stage != PaintStage.PostQuick || ChartControl.Areas.Count == 0 || e.Area != ChartControl.Areas[0] || Profile?.MasterSeries == null || _tracingService == null)
                return;
            var config = TradingChartConfig;
            var axisY = StockAreaAxisY;
            var width = ChartControl.WorkingArea.Width;
            var avgPos = AvgPos;
            if (config.AvgPriceVisible && avgPos != null && avgPos.Volume != 0 && axisY.Inside(avgPos.Price))
            {
                var y = axisY.ValueToPixels(avgPos.Price);
                using (var pen = new Pen((Color)(avgPos.Volume > 0 ? config.BuyColor : config.SellColor)) { DashStyle = config.AvgPriceStyle })
                    e.Graphics.DrawLine(pen, 0, y, width, y);
            }
            var orders = new List<TracedOrder>();
            if (ShowTracedOrders)
                orders.AddRange(_tracingService.OrderList);
            if (TradingMode)
                orders.AddRange(TradingPreviewOrders);
            using (var filled = new Region(Rectangle.Empty))
            {
                foreach (var order in orders)
                {
                    order.Draw(e.Graphics, 0, width, axisY, filled, (Color)Profile.BackColor, config, false);
                    if (!order.Bounds.IsEmpty)
                        filled.Union(order.Bounds);
                }
            }
        }

        #endregion

        #region Strategies

        internal Host StrategyHost
        {
            get => _strategyHost;
            private set
            {
                if (_strategyHost != null)
                {
                    _strategyHost.StrategiesLoaded -= StrategyHostOnStrategiesLoaded;
                    _strategyHost.RealTimeRunner.StrategyChanged -= RealTimeRunnerOnStrategyChanged;
                    _strategyHost.Strategies.ListChanged -= StrategiesOnListChanged;
                }
                _strategyHost = value;
                if (value != null)
                {
                    value.StrategiesLoaded += StrategyHostOnStrategiesLoaded;
                    value.RealTimeRunner.StrategyChanged += RealTimeRunnerOnStrategyChanged;
                    value.Strategies.ListChanged += StrategiesOnListChanged;
                }
            }
        }

        public event EventHandler<IStrategy> StrategyChanged;

        public event ListEventHandler<IStrategy> StrategyListChanged;

        public event EventHandler StrategiesLoaded;

        #endregion

        #region View

        public override MenuStrip MenuStrip => menuStrip;

        public override ToolStrip HardCodedToolStrip => toolStripTrading;

        /// <summary>Moves the view to the bar of the time and the crosshair to the price.</summary>
        public void MoveTo(DateTime time, double price)
        {
            ChartControl.MoveTo(time, price);
            ChartControl.InvalidateAll();
        }

        private void CheckDataBoxVisibility()
        {
            _dataBox.Visible = Profile?.DataBoxVisible == true;
            if (_dataBox.Visible)
                _dataBox.BringToFront();
        }

        private static string FormatCountdownTime(int seconds)
        {
            var ts = TimeSpan.FromSeconds(Math.Max(0, seconds));
            if (ts.Days > 0)
                return $"{ts.Days}d {ts.Hours:00}:{ts.Minutes:00}:{ts.Seconds:00}";
            return ts.Hours > 0 ? $"{ts.Hours}:{ts.Minutes:00}:{ts.Seconds:00}" : $"{ts.Minutes:00}:{ts.Seconds:00}";
        }

        /// <summary>Shows the last period of time up to the right edge of the view.</summary>
        private void Scale(Timeframe period)
        {
            var axis = ChartControl.AxisX;
            var master = axis.MasterSeries;
            if (master == null || master.Count == 0)
                return;
            var right = Math.Min(axis.ViewPosition + axis.ViewSize, master.Count) - 1;
            var last = master.GetIndex(right);
            if (last == null)
                return;
            var left = master.GetIndex(last.Timestamp - period.TimeSpan, false, false)?.X ?? 0;
            var size = Math.Max(10, right - left + 1);
            axis.SetView(size, Math.Max(0, right + 1 - size));
            ChartControl.InvalidateAll();
        }

        /// <summary>The areas the selected series may move to: all but its own.</summary>
        private IEnumerable ProperMoveToAreas
        {
            get
            {
                var own = ChartControl.SelectedSeries?.TimeSeries.AreaProfile;
                foreach (var area in Profile.Areas)
                    if (area != own)
                        yield return area;
            }
        }

        /// <summary>Reloads every source of the chart from the beginning for the chart's timeframe.</summary>
        internal void ReloadSources()
        {
            if (Profile == null)
                return;
            foreach (var source in Profile.Sources.ToList())
            {
                source.CurrentTimeframe = State.Timeframe;
                source.LoadingState.LastRequest = DateTime.MaxValue;
                source.Reload();
                LoadSourceAdditionally(source, GetLoadingPeriod());
            }
            ChartControl.InvalidateAll(true);
        }

        #endregion

        #region Drawing tools

        private void InitializeDrawingTools()
        {
            var tools = new Dictionary<Action, Type>
            {
                { actLine, typeof(Line) }, { actTrend, typeof(Trend) }, { actHorizontal, typeof(HorizontalLine) },
                { actVerticalLine, typeof(VerticalLine) }, { actParallelLine, typeof(ParallelLine) }, { actArrow, typeof(Arrow) },
                { actText, typeof(CAText) }, { actCallout, typeof(Callout) }, { actFiboRetracements, typeof(FibonacciRetracements) },
                { actFiboExtension, typeof(FibonacciExtension) }, { actFiboFans, typeof(FibonacciFans) }, { actGannLine, typeof(GannLine) },
                { actGannFans, typeof(GannFans) }, { actAndrewPitchfork, typeof(AndrewPitchfork) }, { actRectangle, typeof(DTRectangle) },
                { actEllipse, typeof(DTEllipse) }
            };
            foreach (var tool in tools)
            {
                tool.Key.Tag = tool.Value;
                tool.Key.Click += actDrawingTool_Click;
            }
            actPointer.Click += actDrawingTool_Click;
        }

        /// <summary>Checks the tool's action; a drawing tool, when created, waits for its placement on the chart.</summary>
        private void SelectDrawingTool(Action action, bool create)
        {
            foreach (var item in groupDrawing.Actions.OfType<Action>())
                item.Checked = item == action;
            if (ChartControl.SelectedDrawingTool != null && ChartControl.SelectedDrawingTool.Owner == null)
                ChartControl.SelectedDrawingTool = null;
            if (create && action.Tag is Type type)
                ChartControl.BeginPlacement((DrawingObject)Activator.CreateInstance(type));
            ChartControl.Focus();
        }

        /// <summary>Selects the object besides the ones already selected.</summary>
        private void SelectActive(DrawingObject drawingObject)
        {
            ChartControl.DeactivatePrevious = false;
            ChartControl.SelectedDrawingTool = drawingObject;
        }

        private bool ReadyToCopyDrawingObjects() =>
            ChartControl.SelectedArea?.DrawingObjects.List.Any(drObj => drObj.Active && !drObj.AutoAnnotation) == true;

        private bool ReadyToPaste()
        {
            if (ChartControl.SelectedArea == null)
                return false;
            try
            {
                return Clipboard.ContainsData(DrawingObjectsFormatName);
            }
            catch
            {
                return false;
            }
        }

        private IEnumerable<DrawingObjectPoint> PastedCorners(DrawingObjectList list) =>
            list.List.ToList().SelectMany(drObj => new[] { drObj.Corner1, drObj.Corner2 }).Where(corner => !corner.IsUndefined);

        /// <summary>The leftmost bar of the copied objects on this chart.</summary>
        private int FindLeftIndex(DrawingObjectList list)
        {
            var master = ChartControl.AxisX.MasterSeries;
            var indexes = PastedCorners(list).Select(corner => master.GetIndex(corner.Timestamp, false, false)?.X ?? 0).ToList();
            return indexes.Count == 0 ? 0 : indexes.Min();
        }

        /// <summary>The highest value of the copied objects.</summary>
        private double FindTopValue(DrawingObjectList list)
        {
            var values = PastedCorners(list).Select(corner => corner.Y).ToList();
            return values.Count == 0 ? 0 : values.Max();
        }

        /// <summary>Puts a copied object into the area, moved by the delta (bars, value), and selects it.</summary>
        private void PasteDrawingObject(DrawingObject drObj, Area area, PointF delta)
        {
            drObj.ID = ChartConfig.Instance.AnnotationCounter++;
            drObj.Owner = area;
            area.DrawingObjects.Add(drObj);
            drObj.DragCorners(delta.X, delta.Y, -1);
            SelectActive(drObj);
        }

        #endregion
    }
}
