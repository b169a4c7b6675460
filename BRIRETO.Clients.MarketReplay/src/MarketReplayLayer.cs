/*
 * Sits in a message pipeline as a layer that either passes traffic through or, while Market Replay
 * is enabled, stands in for the server. In recording mode, price messages travelling downstream
 * are written to PriceStorage, and tick or historical subscriptions going upstream start tick
 * updates. In replay mode, order requests going upstream are queued and simulated locally, and
 * subscription requests are answered from stored data. A WinForms timer advances a replay clock
 * (Position) by SpeedMultiplier × 16 ms per tick, replays the stored responses up to that time,
 * and matches simulated orders against the replayed trades and depth. A second timer switches
 * recording on and off according to Config.Schedule.
 */
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Legs;
using BRIRETO.Api.Internal.Layers;
using BRIRETO.Api.Msgs;
using BRIRETO.Api.Msgs.Price;
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using BRIRETO.Api.Msgs.Order.Received.Connection;
using BRIRETO.Api.Msgs.Order.Received.Contracts;
using BRIRETO.Api.Msgs.Order.Received.Orders;
using BRIRETO.Api.Msgs.Order.Sent.Orders;
using BRIRETO.Api.Msgs.Orders;
using BRIRETO.Api.Msgs.Orders.Ext;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Msgs.Price.Sent.Subscriptions;
using BRIRETO.Api.Msgs.Subscriptions;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.Api.Values.Users;
using BRIRETO.Clients.MarketReplay.StoredItems;
using BRIRETO.Clients.MarketReplay.Ticks;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.MarketReplay {

/// <summary>
/// Replies made on the server's behalf go out through base.SendDownstream, so they skip this
/// layer's own filtering. Replayed price data goes through the SendDownstream override instead.
/// </summary>
public class MarketReplayLayer : MessageLayer {

    /// <summary>
    /// Stores an order request together with the replay Position at the moment it arrived.
    /// DispatchAllOrderRequest uses that timestamp to hold the request back until more than 50 ms
    /// of replay time has passed.
    /// </summary>
    private class ProcessingRequest {
        public ProcessingRequest(IMsg msg, DateTime timestamp) {
            Request = msg;
            Timestamp = timestamp;
        }

        public IMsg Request { get; }
        public DateTime Timestamp { get; }
    }

    #region fields---------------------------------------------------

    /// <summary>
    /// Each tick advances replay time by SpeedMultiplier × TIMER_INTERVAL ms, and the timer aims
    /// for one tick every TIMER_INTERVAL real ms. For example, with SpeedMultiplier 4 every tick
    /// moves Position forward by 64 ms.
    /// </summary>
    private const int TIMER_INTERVAL = 16;

    /// <summary>
    /// This is the replay time of step 0, and Position is recomputed as _startTime + _currentStep ×
    /// SpeedMultiplier × 16 ms. It is captured by the Position setter only when Config.Position was
    /// MinValue.
    /// </summary>
    private DateTime _startTime = DateTime.MinValue;

    /// <summary>
    /// Keyed by the ID taken from order_counter, not by the client's local ID. PostState removes an
    /// entry once the order reaches Cancelled, Filled or Rejected, so a command for a finished
    /// order is rejected as unknown.
    /// </summary>
    private readonly Dictionary<int, Order> _orders = new Dictionary<int,Order>();
    /// <summary>
    /// One counter supplies order IDs, command IDs and version IDs. Because it is pre-incremented,
    /// the first ID handed out is 1.
    /// </summary>
    private int _orderCounter = 0;
    /// <summary>
    /// State messages and fill messages share this counter. Since it starts at 1 and is
    /// pre-incremented, the first ID sent is 2.
    /// </summary>
    private int _orderStateIdCounter = 1;
    /// <summary>
    /// Holds the Enabled value that was last acted on by a reconnect. Config_EnabledChanged
    /// reconnects only when Config.Enabled differs from it.
    /// </summary>
    private bool _running;
    /// <summary>
    /// Set while PriceStorage.StartUpdateTicks runs, so any message that reaches SendUpstream
    /// during that call skips the recording branch.
    /// </summary>
    private bool _recurrent;
    /// <summary>
    /// True while the scheduler is armed to start recording and false while it is armed to stop it.
    /// The scheduler tick copies this value into Config.RecordingEnabled.
    /// </summary>
    private bool _startScheduled;
    private int _currentStep = 0;

    /// <summary>
    /// Requests are appended in arrival order, and dispatch takes them from the front.
    /// </summary>
    private readonly List<ProcessingRequest> _processingOrderRequests = new List<ProcessingRequest>();
    /// <summary>
    /// Pausing sets Interval to int.MaxValue instead of disabling the timer. This matters because
    /// the Position getter reports MinValue whenever the timer is disabled.
    /// </summary>
    private readonly Timer _tickTimer = new Timer();
    /// <summary>
    /// Armed for the time left until the next scheduled start or stop. Each tick re-runs
    /// Config_ScheduleChanged, which stops the timer and arms it again.
    /// </summary>
    private readonly Timer _scheduler = new Timer();
    /// <summary>
    /// Keyed by subscription ID. It holds bar subscriptions and real-time tick subscriptions that
    /// receive replayed ticks and periodic responses.
    /// </summary>
    readonly Dictionary<int, BarSubscription> _subscriptions = new Dictionary<int, BarSubscription>();
    /// <summary>
    /// Evaluated again on every Reconnect, so each connect uses the current context.
    /// </summary>
    private readonly Func<ConnectionContext> _getConnectionContext;

    internal readonly PriceStorage PriceStorage;
    internal readonly MarketReplayConfig Config;
    private static ITalriTia Client => Global.Client;

    #endregion

    #region constructor----------------------------------------------

    /// <summary>
    /// Subscribes to five Config events, and Dispose removes exactly these handlers. The tick timer
    /// stays disabled until TurnOn runs on a replay login.
    /// </summary>
    public MarketReplayLayer(MarketReplayConfig config, Func<ConnectionContext> getConnectionContext) {
        Config = config;
        _getConnectionContext = getConnectionContext;

        PriceStorage = new PriceStorage(this);

        _tickTimer.Enabled = false;
        // This starting interval is replaced by TIMER_INTERVAL or int.MaxValue in
        // Config_SpeedChanged before TurnOn enables the timer.
        _tickTimer.Interval = 32;
        _tickTimer.Tick += TickTimer_Tick;

        Config.SessionValidChanged += Config_SessionValidChanged;
        Config.EnabledChanged += Config_EnabledChanged;
        Config.SpeedChanged += Config_SpeedChanged;
        Config.RecordingEnabledChanged += Config_RecordingEnabledChanged;
        Config.ScheduleChanged += Config_ScheduleChanged;
        _scheduler.Tick += _scheduler_Tick;
    }

    public override int Priority => -100;

    /// <summary>
    /// The scheduler fired, so recording turns on if a start was armed and off if a stop was armed.
    /// The schedule is then evaluated again to arm the next event.
    /// </summary>
    private void _scheduler_Tick(object sender, EventArgs e) {
        Config.RecordingEnabled = _startScheduled;
        Config_ScheduleChanged();
    }

    /// <summary>
    /// When not recording, arms a start for the next fire time. When recording, arms a stop at
    /// today's StopTime, or at the next midnight if that time has passed or no stop time is used.
    /// </summary>
    private void Config_ScheduleChanged() {
        _scheduler.Stop();
        if (Config.Schedule is null) return;

        // Adding one second means a start less than a second away is treated as already past and
        // is not armed.
        var now = DateTime.Now + TimeSpan.FromSeconds(1);

        if (!Config.RecordingEnabled) {
            var start = Config.Schedule.GetNextFireTime();

            if (start > now) {
                StartScheduler(now, start, true);
                return;
            }
        } else {
            // Example: now is 22:00 and StopTime is 21:00, so stop is earlier than now and is
            // moved to the next midnight.
            var stop = Config.Schedule.UseStopTime ? now.Date + Config.Schedule.StopTime.TimeOfDay : DateTime.MinValue;
            if (stop < now) {
                stop = now.Date + TimeSpan.FromDays(1);
            }
            StartScheduler(now, stop, false);
        }
    }

    private void StartScheduler(DateTime now, DateTime scheduleDateTime, bool scheduled) {
        // The remaining time is truncated to whole milliseconds. Example: two hours gives
        // 7,200,000. A zero or negative interval leaves the timer stopped and clears
        // _startScheduled.
        var interval = (int)(scheduleDateTime - now).TotalMilliseconds;
        if (interval > 0) {
            _scheduler.Interval = interval;
            _scheduler.Start();
        }

        _startScheduled = scheduled && interval > 0;
    }

    /// <summary>
    /// Every switch of recording closes the storage, and switching recording off also stops all
    /// tick updates that recording had started.
    /// </summary>
    private void Config_RecordingEnabledChanged() {
        PriceStorage.Close(false, true);
        if (!Config.RecordingEnabled)
            PriceStorage.StopUpdateAllTicks();
    }

    /// <summary>
    /// Applies pause and speed changes. When the timer is not paused and a replay position exists,
    /// the method recomputes _currentStep so that the current Position stays where it is under the
    /// new multiplier.
    /// </summary>
    private void Config_SpeedChanged() {
        if (Config.Paused) {
            _tickTimer.Interval = int.MaxValue;
            return;
        }

        _tickTimer.Interval = TIMER_INTERVAL;

        // Before replay has a position there is nothing to rescale.
        if (Position == DateTime.MinValue)
            return;

        // A completed replay is rewound to its first stored time and the connection is cycled, so
        // the data refresh starts again from the beginning.
        if (Config.Completed) {
            Config.Enabled = false;
            Position = DateTime.MinValue;
            InitializePosition();
            Config.Completed = false;
            PerformReconnect();
        }

        // Example: Position − _startTime = 64,000 ms and SpeedMultiplier 4 give step 64,000 / 64 =
        // 1,000. The next tick then moves to 1,001 × 64 ms = 64,064 ms after the start.
        _currentStep = (int) Math.Round((Position - _startTime).TotalMilliseconds / (Config.SpeedMultiplier * TIMER_INTERVAL));
    }

    /// <summary>
    /// Turning replay on needs the user to confirm the disclaimer, and a refusal sets Enabled back
    /// to false. A real change of state needs a valid session and then reconnects, so the login
    /// response arrives again and is handled in replay or normal mode.
    /// </summary>
    private void Config_EnabledChanged() {
        if (Config.Enabled && !MessageDialog.Confirm(OwnerStyle.None,
            ref Config.ShowDisclaimer,
                Resources.Localize(@"Market Replay mode disables any processing of orders on our server and respective exchanges. All order processing will be simulated by means of the Market Replay plugin on the basis of the recorded data. You will be able to stop this mode and return to normal trading mode anytime via the 'Stop' button on the control panel. You will notice the data refresh as you enter and exit the replay mode.") 
                + Resources.Localize(@" Do you wish to start this mode?"),
            Resources.Localize(@"Market Replay"),
            true)
        ) {
            Config.Enabled = false;
            return;
        }
        // Comparing with _running keeps a repeated event with the same value from reconnecting
        // twice.
        if (_running != Config.Enabled) {
            if (!Config.IsSessionValid) {
                OnInvalidSession();
                return;
            }
            PerformReconnect();
        }
    }

    /// <summary>
    /// The tick timer is stopped here. It is restarted only by TurnOn, when the replay login
    /// response comes back downstream.
    /// </summary>
    private void PerformReconnect() {
        _running = Config.Enabled;
        Reconnect();
        _tickTimer.Enabled = false;
    }

    /// <summary>
    /// Does nothing while disconnected. Connect goes through Client.Threading.BeginInvoke rather
    /// than being called directly after Disconnect.
    /// </summary>
    public void Reconnect() {
        if (!Client.Connection.Aggregate.IsConnected) return;
        Client.Connection.Aggregate.Disconnect();
        Client.Threading.BeginInvoke(() => {
            Client.Connection.Aggregate.Connect(_getConnectionContext());
        });
    }

    private void Config_SessionValidChanged() {
        if (!Config.IsSessionValid) {
            OnInvalidSession();
        }
    }

    /// <summary>
    /// The broken-session alert is shown only while replay is enabled. When replay is off, an
    /// invalid session is silently ignored.
    /// </summary>
    private void OnInvalidSession() {
        if (Config.Enabled) {
            MessageDialog.AlertLocalized(OwnerStyle.None, @"Market Replay session record is broken.");
        }
    }

    /// <summary>
    /// Stops both timers, removes the handlers added in the constructor and closes the storage
    /// before the base layer is disposed.
    /// </summary>
    public override void Dispose() {
        _tickTimer.Stop();
        _tickTimer.Dispose();
        _scheduler.Stop();
        _scheduler.Dispose();
        Config.SessionValidChanged -= Config_SessionValidChanged;
        Config.EnabledChanged -= Config_EnabledChanged;
        Config.SpeedChanged -= Config_SpeedChanged;
        Config.RecordingEnabledChanged -= Config_RecordingEnabledChanged;
        Config.ScheduleChanged -= Config_ScheduleChanged;
        PriceStorage.Close(true, true);

        base.Dispose();
    }

    /// <summary>
    /// The huge interval freezes ticks without disabling the timer, so Position keeps reporting the
    /// current replay time.
    /// </summary>
    public void SuspendReplaying() {
        _tickTimer.Interval = int.MaxValue;
    }

    /// <summary>
    /// Restores the interval through Config_SpeedChanged, which also respects a pause that is still
    /// set. Nothing happens when replay is not running.
    /// </summary>
    public void ResumeReplaying() {
        if (_running)
            Config_SpeedChanged();
    }

    #endregion

    #region subscriptions processing---------------------------------

    /// <summary>
    /// Resets the replay state: pause, position and subscriptions are cleared, storage is closed,
    /// and tick updates stop before the base layer disconnects.
    /// </summary>
    public override void Disconnect() {
        Config.Paused = false;
        Position = DateTime.MinValue;
        _subscriptions.Clear();
        PriceStorage.Close(true, true);
        PriceStorage.StopUpdateAllTicks();

        base.Disconnect();
    }

    /// <summary>
    /// The getter reports MinValue whenever the tick timer is disabled, so code that depends on the
    /// replay clock sees no position before TurnOn or after a reconnect. The setter keeps the real
    /// value in Config.Position.
    /// </summary>
    public DateTime Position {
        get {
            if (!_tickTimer.Enabled)
                return DateTime.MinValue;
            return Config.Position;
        }
        private set {
            // Only the first assignment after a reset fixes the replay origin and restarts the
            // step count. Later assignments just move Config.Position.
            if (Config.Position == DateTime.MinValue) {
                _startTime = value;
                _currentStep = 0;
            }
            Config.Position = value;
        }
    }

    /// <summary>
    /// While replay is enabled, only the login response, bar responses, price, contract and
    /// symbol-lookup responses and auth challenges get through from the server. Other messages are
    /// dropped. Price messages are recorded when recording is on. Any exception is swallowed and
    /// the message is then passed on.
    /// </summary>
    public override void SendDownstream(IMsg msg) {
        try {
            if (msg is DisconnectMsg dmsg) {
                // A failed login switches replay off completely, and the disconnect is still
                // passed on.
                if (dmsg.Reason == FailReason.InvalidLogin) {
                    _running = false;
                    Config.Enabled = false;
                }
                base.SendDownstream(msg);
                return;
            }

            if (Config.Enabled) {
                if (msg is OrderLoginResponseMsg loginMsg) {
                    // The replay clock starts when the login response arrives. All server orders,
                    // fills and positions are removed from that response, so the client begins
                    // replay with an empty order book.
                    TurnOn();

                    loginMsg.Orders = null;
                    loginMsg.OrderStates = null;
                    loginMsg.Versions = null;
                    loginMsg.Commands = null;
                    loginMsg.Fills = null;
                    loginMsg.PrevPositions = null;
                    loginMsg.Positions = null;
                    loginMsg.OrderExtData = null;
                    // send it to catch caching on upper layer
                } else if (msg is BarsMsg barsMsg) {
                    // Bars at or after the replay position are removed before the response goes
                    // on.
                    CutOff(barsMsg);
                } else if (!(
                    msg is IPriceResponseMsg ||
                    msg is ContractResponseMsg ||
                    msg is SymbolLookupResponseMsg ||
                    msg is OrderAuthChallengeMsg
                )) {
                    return;
                }
            }

            // Only these price message types are recorded. If the write fails during replay the
            // message is dropped; otherwise a failed write still lets it through.
            if (msg is DomMsg ||
                msg is HistogramMsg ||
                msg is QuoteMsg ||
                msg is BarsMsg ||
                msg is TicksMsg) {

                var succeeded = true;
                if (Config.RecordingEnabled) {
                    succeeded = PriceStorage.Write(msg);
                }
                if (!succeeded && Config.Enabled)
                    return;
            }
        }
        catch {}
        base.SendDownstream(msg);
    }

    /// <summary>
    /// The speed settings are applied before the timer is enabled, so the first tick already uses
    /// the right interval.
    /// </summary>
    private void TurnOn() {
        Config_SpeedChanged();
        _tickTimer.Enabled = true;

        PriceStorage.Close(true, false);
    }

    /// <summary>
    /// In recording mode, tick and historical subscriptions start storage updates, and an
    /// unsubscribe that PriceStorage accepts is consumed here. In replay mode, order and
    /// subscription messages are handled on the client thread and never go upstream. Anything else,
    /// or any message that causes an exception, is passed upstream.
    /// </summary>
    public override void SendUpstream(IMsg msg) {
        try {
            if (Config.RecordingEnabled && !_recurrent) {
                if (msg is SubscribeMsg subscribeMsg) {
                    // Storage updates are started only for an actual Subscribe. Other
                    // SubscribeType values of these types pass through without effect.
                    if (PriceStorage.IsHistorical(subscribeMsg.Type) ||
                        subscribeMsg.Type == SubscriptionType.Tick
                    ) {
                        _recurrent = true;
                        try {
                            if (subscribeMsg.Subscribe == SubscribeType.Subscribe) {
                                PriceStorage.StartUpdateTicks(subscribeMsg);
                            }
                        }
                        finally {
                            _recurrent = false;
                        }
                    }
                }
                else if (msg is UnsubscribeMsg unsubscribeMsg
                    && PriceStorage.StopUpdateTicks(SubscriptionID.Create(unsubscribeMsg.SubscriptionID))
                ) {
                    return;
                }
            }

            if (Config.Enabled) {
                var orderMsgOpt = GetOrderMsg(msg);
                if (orderMsgOpt.IsSome) {
                    Invoke(() => EnqueueOrderRequest(orderMsgOpt.ValueUnsafe()));
                    return;
                }

                var priceMsgOpt = GetPriceMsg(msg);
                if (priceMsgOpt.IsSome) {
                    Invoke(() => InvokeProcess(priceMsgOpt.ValueUnsafe()));
                    return;
                }
            }
        }
        catch {}
        base.SendUpstream(msg);
    }

    /// <summary>
    /// Optional gives None for a failed cast (null), and OrElse falls back to the next cast. The
    /// result is Some only for Subscribe and Unsubscribe messages.
    /// </summary>
    private Option<IMsg> GetPriceMsg(IMsg msg) =>
        Optional<IMsg>(msg as SubscribeMsg).OrElse(msg as UnsubscribeMsg);

    /// <summary>
    /// Returns Some for exactly the five order request types that DispatchOrderRequest handles.
    /// </summary>
    private Option<IMsg> GetOrderMsg(IMsg msg) =>
        Optional<IMsg>(msg as CreateSingleOrderMsg)
            .OrElse(msg as ModifyOrderMsg)
            .OrElse(msg as CancelOrderMsg)
            .OrElse(msg as CreateOsoOrderMsg)
            .OrElse(msg as CreateOcoOrderMsg);

    #endregion

    #region response methods

    private void Invoke(Action action) {
        Client.Threading.BeginInvoke(action);
    }

    /// <summary>
    /// The Post variants queue the message through Client.Threading, while the Send variants send
    /// it at once. State changes posted during processing therefore reach the client after the
    /// confirmations sent directly.
    /// </summary>
    private void PostOrderState(int orderID, OrderState state, string comment) {
        Invoke(() => {
            SendOrderState(orderID, state, comment);
        });
    }

    private void PostOrderFill(int orderID, FillType fillType, int contractID, int qty, double price) {
        Invoke(() => {
            SendOrderFill(orderID, fillType, contractID, qty, price);
        });
    }

    /// <summary>
    /// A fill uses the same ID counter as order states and is always marked active.
    /// </summary>
    private void SendOrderFill(int orderID, FillType fillType, int contractID, int qty, double price) {
        base.SendDownstream(new OrderFillMsg() {
            ID = ++_orderStateIdCounter,
            Timestamp = DateTime.UtcNow,
            OrderID = orderID,
            Quantity = qty,
            Price = price,
            ContractID = contractID,
            FillType = fillType,
            IsActive = true
        });
    }

    private void SendOrderState(int orderID, OrderState state, string comment) {
        base.SendDownstream(new OrderStateMsg() {
            OrderID = orderID,
            NewState = state,
            Comments = comment,
            ID = ++_orderStateIdCounter,
            Timestamp = DateTime.UtcNow
        });
    }

    #endregion

    #region order processing------------------------------------------

    /// <summary>
    /// Stamps the request with the replay time, not wall-clock time. The delay in
    /// DispatchAllOrderRequest is therefore measured in replay milliseconds.
    /// </summary>
    private void EnqueueOrderRequest(IMsg msg) {
        _processingOrderRequests.Add(
            new ProcessingRequest(msg, Position));
    }

    /// <summary>
    /// Dispatches requests from the front while they are more than 50 ms of replay time old, then
    /// keeps the rest for a later tick. Example: at Position 12.100 s, a request from 12.040 s (60
    /// ms) is dispatched and one from 12.070 s (30 ms) stops the loop. At speed 1 this is about
    /// four ticks of delay.
    /// </summary>
    private void DispatchAllOrderRequest() {
        for (var i = 0; i < _processingOrderRequests.Count; i++) {
            var request = _processingOrderRequests[i];
            var delay = (Position - request.Timestamp).TotalMilliseconds;

            if (delay > 50) {
                // Only messages matched by GetOrderMsg are ever enqueued, so this Option always
                // has a value here.
                var msgToDispatch = GetOrderMsg(request.Request).ValueUnsafe();
                DispatchOrderRequest(msgToDispatch);
            } else {
                // Removes only the requests already dispatched; the first request that is too
                // recent and everything after it stay queued.
                if (i > 0) {
                    _processingOrderRequests.RemoveRange(0, i);
                }
                return;
            }
        }
        _processingOrderRequests.Clear();
    }

    /// <summary>
    /// Top-level order requests are never created held. Holding comes only from linked children or
    /// from a start time.
    /// </summary>
    private void DispatchOrderRequest(IMsg request) {
        switch (request) {
            case CreateSingleOrderMsg createSingle:
                ProcessCreateOrder(createSingle, false);
                break;

            case CreateOsoOrderMsg createLinked:
                ProcessCreateLinkedOrder(createLinked, false);
                break;

            case CreateOcoOrderMsg createOco:
                ProcessCreateOCO(createOco, false);
                break;

            case ModifyOrderMsg modify:
                ProcessModifyOrder(modify);
                break;

            case CancelOrderMsg cancel:
                ProcessCancelOrder(cancel);
                break;
        }
    }

    /// <summary>
    /// Hands out the next shared ID. It is used for orders, commands and versions.
    /// </summary>
    private int order_counter() {
        return ++_orderCounter;
    }

    /// <summary>
    /// Confirms the cancel command under a new ID. If the order is still known, the command is
    /// acknowledged and the order cancelled, which also cancels a pending OSO child.
    /// </summary>
    private void ProcessCancelOrder(CancelOrderMsg cancelRequest) {
        var response = new OrderCommandMsg() {
            ID = cancelRequest.ID,
            OrderID = cancelRequest.OrderID,
            State = cancelRequest.State,
            Timestamp = cancelRequest.Timestamp,
            Type = CommandType.Cancel,
        };
        ConfirmCommand(response).IfSome(order => {
            response.State = CommandState.ReceivedFromServer;
            response.ResultTimestamp = Position;
            base.SendDownstream(response);

            PostState(order, OrderState.Cancelled, string.Empty);
        });
    }

    /// <summary>
    /// This overload is chosen whenever the argument's static type is OrderVersionMsg. It copies
    /// every version field into a NewOrderVersionMsg and sends it straight past this layer's
    /// filtering.
    /// </summary>
    private void SendDownstream(OrderVersionMsg versionMsg) {
        base.SendDownstream(new NewOrderVersionMsg() {
            ID = versionMsg.ID,
            OrderID = versionMsg.OrderID,
            Quantity = versionMsg.Quantity,
            Type = versionMsg.Type,
            Price = versionMsg.Price,
            Price2 = versionMsg.Price2,
            Flags = versionMsg.Flags,
            Comments = versionMsg.Comments,
            Start = versionMsg.Start,
            End = versionMsg.End,
            ExecInst = versionMsg.ExecInst,
            DeltaTicks = versionMsg.DeltaTicks,
            DeltaTicks2 = versionMsg.DeltaTicks2,
        });
    }

    /// <summary>
    /// Replaces the client's local command ID with a new counter ID and confirms the swap. A
    /// command aimed at an order not in _orders, such as a finished one, is then rejected. The
    /// caller continues only when Some is returned.
    /// </summary>
    private Option<Order> ConfirmCommand(OrderCommandMsg cmd) {
        var replaceID = cmd.ID;
        cmd.ID = order_counter();
        cmd.Timestamp = Position;
        base.SendDownstream(new OrderCommandConfirmedMsg {
            ReplaceLocalOrderID = replaceID,
            OrderID = cmd.OrderID,
            CommandID = cmd.ID,
            Timestamp = cmd.Timestamp,
        });

        var orderOpt = _orders.Lookup(cmd.OrderID);
        if (orderOpt.IsNone) {
            cmd.ResultComments = "Unknown order";
            cmd.State = CommandState.Rejected;
            cmd.ResultTimestamp = Position;
            base.SendDownstream(cmd);
        }
        return orderOpt;
    }

    /// <summary>
    /// A modify replaces the whole current version with the requested one. It then copies the new
    /// quantity onto the linked OCO partner and OSO child, resets the queue estimate and checks the
    /// order again at once.
    /// </summary>
    private void ProcessModifyOrder(ModifyOrderMsg modifyRequest) {
        var orderOpt = ConfirmCommand(modifyRequest.Command);
        orderOpt = orderOpt.Do(_ => {
            // The new version takes the server ID just given to the command.
            modifyRequest.Version.ID = modifyRequest.Command.ID;
        });
        orderOpt.IfSome(order => {
            modifyRequest.Command.State = CommandState.ReceivedFromServer;
            modifyRequest.Command.ResultTimestamp = Position;
            base.SendDownstream(modifyRequest.Command);

            order.TORLAFENOrderVersion = modifyRequest.Version;
            // Points the version at the replay-assigned order ID.
            order.TORLAFENOrderVersion.OrderID = order.OrderMsg.ID;
            SendDownstream(order.TORLAFENOrderVersion);

            if (order.OCO != null) {
                ChangeQuantity(order.OCO, order.TORLAFENOrderVersion.Quantity);
            }

            if (order.OSO != null) {
                ChangeQuantity(order.OSO, order.TORLAFENOrderVersion.Quantity);
            }

            SetTickQueue(order);

            CheckOrder(order);
        });
    }

    /// <summary>
    /// Sets the quantity, then reports the new version and a fake command for it. The change
    /// continues down the OSO chain, but it does not reach the OCO partner of a linked order.
    /// </summary>
    private void ChangeQuantity(Order order, int qty) {
        order.TORLAFENOrderVersion.Quantity = qty;
        SendDownstream(order.TORLAFENOrderVersion);
        FakeCommand(order.TORLAFENOrderVersion);
        if (order.OSO != null) {
            ChangeQuantity(order.OSO, order.TORLAFENOrderVersion.Quantity);
        }
    }

    /// <summary>
    /// The main order is created first and not held, and the other side is created held until the
    /// main order fills. If the main order fails, the linked orders are rejected under their local
    /// IDs. If the other side fails, the main order is cancelled.
    /// </summary>
    private Order ProcessCreateLinkedOrder(CreateOsoOrderMsg createOsoOrderMsg, bool held) {
        var main = ProcessCreateOrder(createOsoOrderMsg.Main, held);
        if (main == null) {
            PostOrderState(createOsoOrderMsg.Other.Order.ID, OrderState.Rejected,
                "MarketReplay: the main order is rejected");
            Optional(createOsoOrderMsg.Oco).IfSome(oco => {
                PostOrderState(oco.Order.ID, OrderState.Rejected,
                    "MarketReplay: the main order is rejected");
            });
            return null;
        }

        // With an OCO pair as the other side, leg1 is returned and stored as the child. The pair's
        // partner gets the same parent below.
        var other = createOsoOrderMsg.Oco == null
            ? ProcessCreateOrder(createOsoOrderMsg.Other, true)
            : ProcessCreateOCO(createOsoOrderMsg.Other, createOsoOrderMsg.Oco, true);

        if (other == null) {
            PostState(main, OrderState.Cancelled, @"Linked order is rejected");
            return null;
        }

        main.OSO = other;
        other.ParentOSO = main;
        if (other.OCO != null) {
            other.OCO.ParentOSO = main;
        }

        return main;
    }

    private Order ProcessCreateOCO(CreateOcoOrderMsg createOcoOrderMsg, bool held) {
        return ProcessCreateOCO(createOcoOrderMsg.Leg1, createOcoOrderMsg.Leg2, held);
    }

    /// <summary>
    /// Both legs are always created, even when the first one fails. If either fails, the survivor
    /// is cancelled. Otherwise each leg points at the other, and leg1 stands for the pair.
    /// </summary>
    private Order ProcessCreateOCO(CreateOrderMsg leg1Msg, CreateOrderMsg leg2Msg, bool held) {
        var leg1 = ProcessCreateOrder(leg1Msg, held);
        var leg2 = ProcessCreateOrder(leg2Msg, held);
        if (leg1 == null || leg2 == null) {
            if (leg1 != null)
                PostState(leg1, OrderState.Cancelled, @"Another leg is rejected");
            if (leg2 != null)
                PostState(leg2, OrderState.Cancelled, @"Another leg is rejected");
            return null;
        }

        leg1.OCO = leg2;
        leg2.OCO = leg1;

        return leg1;
    }

    /// <summary>
    /// Starts from currentPosition and adds the unfilled quantity of every non-final client order
    /// on the contract, with buys added and sells subtracted. Example: position 2, a buy of 5 with
    /// 1 filled, and a sell of 3 give 2 + 4 − 3 = 3.
    /// </summary>
    private int GetPotentialPosition(IContract contract, int currentPosition) {
        var netPosition = currentPosition;
        foreach (var activeOrder in Client.Orders.Get()) {
            if (!activeOrder.IsFinalState && Equals(activeOrder.Contract, contract)) {
                var potentialDelta = activeOrder.Quantity - activeOrder.Fills.TotalQuantity;
                netPosition = activeOrder.IsBuySide
                    ? netPosition + potentialDelta
                    : netPosition - potentialDelta;
            }
        }
        return netPosition;
    }

    private Order ProcessCreateOrder(CreateSingleOrderMsg createSingleOrderMsg, bool held) {
        return ProcessCreateOrder(createSingleOrderMsg.Single, held);
    }

    /// <summary>
    /// Confirms and creates the order under a new counter ID, then validates it. Contract checks,
    /// time checks and the trigger-price check can reject it; otherwise it is registered as
    /// Working, or as Held when held was set or a start time forced it.
    /// </summary>
    private Order ProcessCreateOrder(CreateOrderMsg createOrderMsg, bool held) {
        var orderMsg = createOrderMsg.Order;
        var orderID = orderMsg.ID;
        orderMsg.ID = order_counter();
        orderMsg.Timestamp = Position;
        // One state ID is shared by the confirmation and the PendingSubmit state below.
        var orderStateID = ++_orderStateIdCounter;
        base.SendDownstream(new OrderConfirmedMsg {
            ReplaceLocalID = orderID,
            OrderID = orderMsg.ID,
            StateID = orderStateID,
            Timestamp = orderMsg.Timestamp
        });
        base.SendDownstream(new OrderCreatedMsg {
            OrderID = orderMsg.ID,
            ContractID = orderMsg.ContractID,
            UserID = orderMsg.UserID,
            AccountID = orderMsg.AccountID,
            Side = orderMsg.Side,
            Comments = orderMsg.Comments,
            Timestamp = orderMsg.Timestamp
        });
        base.SendDownstream(new OrderStateMsg {
            ID = orderStateID,
            Timestamp = orderMsg.Timestamp,
            NewState = OrderState.PendingSubmit,
            OrderID = orderMsg.ID
        });

        // A contract ID of 0 or a custom compound cannot be simulated. By this point the order has
        // already been reported as created, so it gets a queued rejection.
        if (orderMsg.ContractID == 0 || orderMsg.CustomCompound != null) {
            PostOrderState(orderMsg.ID, OrderState.Rejected, @"Unsupported contract");
            return null;
        }

        var contractID = new ContractID(orderMsg.ContractID);
        var order = new Order(orderMsg, createOrderMsg.Version, Client.Contracts.Get(contractID));

        if (!AssignOrderTimes(order, ref held)) {
            PostOrderState(orderMsg.ID, OrderState.Rejected, @"Invalid order time");
            return null;
        }

        // The order is accepted if it is held, market or limit. Any other type is accepted only
        // when its PriceDelta is not below zero, allowing for the 1e-08 tolerance.
        if (held || order.IsMarket || order.PriceDelta > 0 || IsDoubleEqual(order.PriceDelta, 0) || order.IsLimit) {
            orderID = order.TORLAFENOrderVersion.ID = order.OrderMsg.ID;
            order.TORLAFENOrderVersion.OrderID = orderID;

            PostState(order, held ? OrderState.Held : OrderState.Working, string.Empty);

            _orders.Add(orderMsg.ID, order);

            if (createOrderMsg.OrderExtData != null) {
                order.ExtData = createOrderMsg.OrderExtData;

                if (order.ExtData.TrailingStopData != null) {
                    // The trailing distance is fixed when the order is created. Example: price
                    // 99.5 and reference 100 give TrailingDelta 0.5.
                    order.TrailingDelta = Math.Abs(order.TORLAFENOrderVersion.Price.GetValueOrDefault()
                        - order.ExtData.TrailingStopData.ReferencePrice);
                }
            }

            // In realistic mode, non-market orders get a queue estimate that must be used up
            // before they fill.
            if (Config.Realistic && !order.IsMarket) {
                SetTickQueue(order);
            }

            return order;
        }

        PostOrderState(orderMsg.ID, OrderState.Rejected, @"Invalid trigger price");
        return null;
    }

    /// <summary>
    /// Moves the time of day of Start and End onto the replay date, except End on GTD orders, which
    /// keeps its full date. A time already behind Position fails. A future Start forces the order
    /// to be held; CheckOrderTimes releases it later.
    /// </summary>
    private bool AssignOrderTimes(Order order, ref bool held) {
        if (order.TORLAFENOrderVersion.Start.HasValue) {
            // Example: Position is 10:00 on the replay day. A Start of 09:30 fails, while 11:00
            // makes the order Held until replay passes 11:00.
            order.TORLAFENOrderVersion.Start = Position.Date + order.TORLAFENOrderVersion.Start?.TimeOfDay;
            FakeCommand(order.TORLAFENOrderVersion);

            if (order.TORLAFENOrderVersion.Start < Position) {
                return false; // failed
            }

            held = true;
        }

        if (order.TORLAFENOrderVersion.End.HasValue) {
            if (order.TORLAFENOrderVersion.Flags != OrderFlags.GTD) {
                order.TORLAFENOrderVersion.End = Position.Date + order.TORLAFENOrderVersion.End?.TimeOfDay;
                FakeCommand(order.TORLAFENOrderVersion);
            }

            if (order.TORLAFENOrderVersion.End < Position)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Estimates the volume queued ahead of the order. It starts at 50, is replaced by the best bid
    /// or ask volume when a quote exists, and is replaced by the DOM size at the order's price when
    /// found. FirstTick is cleared so the realistic timeout starts again.
    /// </summary>
    private static void SetTickQueue(Order order) {
        order.FirstTick = DateTime.MinValue;
        uint queueSize = 50;

        if (order.Contract.CurrentPrice != null) {
            queueSize = (uint)(order.IsBuy
                ? order.Contract.CurrentPrice.BidVol
                : order.Contract.CurrentPrice.AskVol);
        }

        if (order.Contract.DOM != null) {
            var levels = order.IsBuy
                ? order.Contract.DOM.BidLevels
                : order.Contract.DOM.AskLevels;
            var sizes = order.IsBuy
                ? order.Contract.DOM.BidSizes
                : order.Contract.DOM.AskSizes;

            for (var i = 0; i < levels.Count; i++) {
                // A level matches within half a tick. Example: TickSize 0.25 and price 100.1 match
                // level 100.0, because 0.1 < 0.125.
                if (Math.Abs(levels[i] - order.TORLAFENOrderVersion.Price.GetValueOrDefault())
                        < order.Contract.TickSize / 2) {
                    queueSize = sizes[i];
                    break;
                }
            }
        }

        order.TickQueue = queueSize;
    }

    /// <summary>
    /// These are the states after which an order leaves _orders.
    /// </summary>
    private static bool IsFinished(OrderState state) =>
        state == OrderState.Cancelled || state == OrderState.Filled || state == OrderState.Rejected;

    /// <summary>
    /// Sends a queued state message prefixed with MarketReplay and updates the local state at once.
    /// A finished order is dropped from _orders; any other order is checked again on the client
    /// thread. A cancel unlinks the OCO partner and cascades to an unfinished OSO child.
    /// </summary>
    private void PostState(Order order, OrderState state, string comment) {
        // Example: Released becomes "MarketReplay: Released", and an empty comment becomes just
        // "MarketReplay".
        if (!string.IsNullOrEmpty(comment))
            comment = @": " + comment;
        comment = @"MarketReplay" + comment;
        PostOrderState(order.OrderMsg.ID, state, comment);

        order.State = state;
        if (IsFinished(state)) {
            _orders.Remove(order.OrderMsg.ID);
        } else {
            Invoke(() => {
                CheckOrder(order);
            });
        }

        if (state == OrderState.Cancelled) {
            if (order.OCO != null) {
                order.OCO.OCO = null;
            }
            if (order.OSO != null && !IsFinished(order.OSO.State)) {
                PostState(order.OSO, OrderState.Cancelled, comment);
            }
        }
    }

    /// <summary>
    /// Works on a copy, because CheckOrder can remove orders from _orders during the loop.
    /// </summary>
    private void OrderMatching(int contractID) {
        foreach (var order in new List<Order>(_orders.Values)) {
            if (order.OrderMsg.ContractID == contractID) {
                CheckOrder(order);
            }
        }
    }

    /// <summary>
    /// The same command object is sent twice, first as Unknown and then as ReceivedFromServer.
    /// Together the two messages act out the command lifecycle for a version change the replay made
    /// by itself.
    /// </summary>
    private void FakeCommand(OrderVersionMsg orderVersionMsg) {
        var cmd = new OrderCommandMsg {
            OrderID = orderVersionMsg.OrderID,
            ID = orderVersionMsg.ID,
            State = CommandState.Unknown,
            Timestamp = Position,
            ResultTimestamp = Position
        };
        base.SendDownstream(cmd);
        cmd.State = CommandState.ReceivedFromServer;
        base.SendDownstream(cmd);
    }

    /// <summary>
    /// Releases Held orders whose Start has passed, unless an unfinished OSO parent still holds
    /// them. Cancels working orders whose End has passed. A released order is not checked against
    /// End in the same pass.
    /// </summary>
    private void CheckOrderTimes() {
        foreach (var order in new List<Order>(_orders.Values)) {
            if (order.State == OrderState.Held) {
                if (order.ParentOSO == null || IsFinished(order.ParentOSO.State)) {
                    if (order.TORLAFENOrderVersion.Start > DateTime.MinValue
                            && order.TORLAFENOrderVersion.Start < Position) {
                        PostState(order, OrderState.Working, "Released");
                        continue;
                    }
                }
            }

            if (order.State.IsWorking()) {
                if (order.TORLAFENOrderVersion.End > DateTime.MinValue
                        && order.TORLAFENOrderVersion.End < Position) {
                    PostState(order, OrderState.Cancelled, "Cancelled");
                }
            }
        }
    }

    /// <summary>
    /// An order is triggered once it is market or its PriceDelta is at or below zero. A stop-limit
    /// then turns into a limit at Price2. A fill follows unless realistic mode still waits for the
    /// queue to empty or the timeout to run out. After a fill, the OCO partner is reduced and OSO
    /// children are released. A working trailing stop is then updated.
    /// </summary>
    private void CheckOrder(Order order) {
        if (order.State.IsWorking()) {
            if (order.IsMarket || order.PriceDelta < 0 || IsDoubleEqual(order.PriceDelta, 0)) {
                if (order.TORLAFENOrderVersion.Type == OrderType.StopLimit) {
                    order.TORLAFENOrderVersion.Type = OrderType.Limit;
                    order.TORLAFENOrderVersion.Price = order.TORLAFENOrderVersion.Price2;
                    order.TORLAFENOrderVersion.Price2 = 0;
                    order.TORLAFENOrderVersion.ID = order_counter();
                    SendDownstream(order.TORLAFENOrderVersion);
                    FakeCommand(order.TORLAFENOrderVersion);
                }

                // This check is repeated because turning a stop-limit into a limit changes the
                // price that PriceDelta depends on.
                if (order.IsMarket || order.PriceDelta < 0 || IsDoubleEqual(order.PriceDelta, 0)) {
                    // FirstTick marks when the order first became fillable, and the
                    // RealisticTimeout is measured from that moment.
                    if (order.FirstTick == DateTime.MinValue) {
                        order.FirstTick = Position;
                    }
                    var startTime = order.FirstTick;
                    var delta = Position - startTime;
                    if (order.IsMarket || !Config.Realistic ||
                        order.PriceDelta < 0 ||
                        delta.TotalSeconds > Config.RealisticTimeout ||
                        order.TickQueue <= 0
                    ) {
                        var initialFilled = order.FilledQty;
                        FillOrder(order);
                        if (order.FilledQty >= order.TORLAFENOrderVersion.Quantity) {
                            order.State = OrderState.Filled;
                            PostState(order, OrderState.Filled, string.Empty);
                        }
                        var oco = order.OCO;
                        if (oco != null) {
                            // The partner loses only the quantity just filled. Example: partner 10
                            // and a fill of 4 leave 6. At zero or below the partner is cancelled
                            // and removed directly, without PostState's cascades.
                            oco.TORLAFENOrderVersion.Quantity -= order.FilledQty - initialFilled;
                            if (oco.TORLAFENOrderVersion.Quantity <= 0) {
                                PostOrderState(oco.OrderMsg.ID, OrderState.Cancelled, string.Empty);
                                _orders.Remove(oco.OrderMsg.ID);
                            }
                            else {
                                SendDownstream(oco.TORLAFENOrderVersion);
                            }
                        }
                        var oso = order.OSO;
                        if (oso != null) {
                            // This runs after any fill, including a partial one, so the child
                            // order and its OCO leg become working at the first fill of the
                            // parent.
                            PostState(oso, OrderState.Working, @"by #" + order.OrderMsg.ID);
                            if (oso.OCO != null) {
                                PostState(oso.OCO, OrderState.Working, @"by #" + order.OrderMsg.ID);
                            }
                        }
                    }
                }
            }
        }
        if (order.State.IsWorking()) {
            if (order.ExtData?.TrailingStopData != null) {
                var trailingStop = order.ExtData.TrailingStopData;

                // Measures how far the last price has moved in the order's favour beyond the
                // reference, less one tick. Example, buy: reference 100, last 98 and tick 0.25
                // give 1.75. With Delta 1.5 the price moves to 98 + 0.5 = 98.5 and the reference
                // to 98.
                var delta = (order.IsBuy ? 1 : -1) * (trailingStop.ReferencePrice - order.LastPrice)
                    - order.Contract.TickSize;
                if (delta > trailingStop.Delta || IsDoubleEqual(delta, trailingStop.Delta)) {
                    order.TORLAFENOrderVersion.Price = order.LastPrice
                        + (order.IsBuy ? 1 : -1) * order.TrailingDelta;
                    trailingStop.ReferencePrice = order.LastPrice;
                    order.TORLAFENOrderVersion.ID = order_counter();
                    SendDownstream(order.TORLAFENOrderVersion);
                    FakeCommand(order.TORLAFENOrderVersion);
                }
            }
        }
    }

    /// <summary>
    /// Treats doubles within 1e-08 of each other as equal. It is used for all price comparisons in
    /// matching.
    /// </summary>
    public static bool IsDoubleEqual(double x, double y) {
        return GFTools.EqualDouble(x, y, 1e-08);
    }

    /// <summary>
    /// Fills all of the remaining quantity, or up to DripQty for icebergs, with a sign that is
    /// negative for sells. A compound contract is filled leg by leg at each leg's last price, and a
    /// plain contract at the order's last price. FilledQty always grows by the absolute amount.
    /// </summary>
    private void FillOrder(Order order) {
        var fillableQty = order.TORLAFENOrderVersion.Quantity - order.FilledQty;
        if (order.TORLAFENOrderVersion.Type == OrderType.Iceberg) {
            fillableQty = Math.Min(fillableQty, order.ExtData.Iceberg.DripQty);
        }
        if (!order.IsBuy) {
            fillableQty = -fillableQty;
        }

        if (order.Contract.IsCompound) {
            foreach (var leg in order.Contract.Legs) {
                var lastPrice = leg.Contract.CurrentPrice?.LastPrice ?? 0;

                // The fill type follows the leg's sign, and the signed quantity drives the
                // position. Example: selling 2 with leg quantity −1 adds +2 to that leg.
                FillOrder(order, leg.Quantity > 0
                        ? FillType.CompoundLegBuy
                        : FillType.CompoundLegSell,
                    fillableQty * leg.Quantity, lastPrice, leg.Contract);
            }
        }
        else {
            var fillPrice = order.LastPrice;
            // A limit that the price went through while its queue was still waiting fills at its
            // own limit price rather than at the last trade.
            if (order.PriceDelta < 0
                    && order.TickQueue > 0
                    && order.TORLAFENOrderVersion.Type == OrderType.Limit) {
                fillPrice = order.TORLAFENOrderVersion.Price.GetValueOrDefault();
            }

            FillOrder(order, FillType.Regular, fillableQty, fillPrice, order.Contract);
        }

        order.FilledQty += Math.Abs(fillableQty);
    }

    /// <summary>
    /// Posts the fill and sends the new net position with a weighted average price. Example: long 3
    /// at 100, then buying 2 at 106, gives a net of 5 and a cost of 512, so the average is 102.4.
    /// When the net reaches zero, only the IDs are sent.
    /// </summary>
    private void FillOrder(Order order, FillType fillType, int fillQty, double fillPrice,
            IContract contract) {

        PostOrderFill(order.OrderMsg.ID, fillType, contract.ID.Value, Math.Abs(fillQty), fillPrice);

        var positionMsg = new PositionMsg() {
            AccountID = order.OrderMsg.AccountID,
            ContractID = contract.ID.Value,
        };

        var currentNet = 0;
        var currentNetAvgPrice = 0d;
        // ValueUnsafe gives null when the account has no average position for the contract, and
        // that case is handled as flat.
        var currentAvgPosition = Client.Accounts.Get(AccountID.Create(order.OrderMsg.AccountID))
            .AvgPositions.Lookup(contract).ValueUnsafe();
        if (currentAvgPosition != null) {
            currentNet = currentAvgPosition.Net.Volume;
            currentNetAvgPrice = currentAvgPosition.Net.Price;
        }
        var currentCost = currentNet * currentNetAvgPrice;

        var newNet = currentNet + fillQty;
        var newCost = currentCost + fillPrice * fillQty;

        if (newNet > 0) {
            positionMsg.LongPosition = newNet;
            positionMsg.AvgPriceLong = newCost / newNet;
        }
        else if (newNet < 0) {
            positionMsg.ShortPosition = -newNet;
            // For shorts, cost and net are both negative. Example: short 2 at 50 (cost −100), then
            // selling 1 at 53, gives −153 / −3 = 51.
            positionMsg.AvgPriceShort = newCost / newNet;
        }

        base.SendDownstream(positionMsg);
    }

    #endregion

    #region price processing------------------------------------------

    /// <summary>
    /// PriceStorage sees every subscription request first. Tick subscriptions and the listed bar
    /// types are then served locally, and unsubscribes drop the local entry. Other subscribe types
    /// are not forwarded upstream from here.
    /// </summary>
    void InvokeProcess(IMsg request) {
        PriceStorage.ProcessSubscription(request);

        switch (request) {
            case SubscribeMsg subscribe:
                switch (subscribe.Subscribe) {
                    case SubscribeType.Subscribe:
                        switch (subscribe.Type) {
                            case SubscriptionType.Tick: ProcessTickSubscribe(subscribe); break;
                            case SubscriptionType.DownloadMinuteBars: ProcessBarSubscribe(subscribe); break;
                            case SubscriptionType.DownloadDailyBars: ProcessBarSubscribe(subscribe); break;
                            case SubscriptionType.DownloadRealtimeBars: ProcessBarSubscribe(subscribe); break;
                            case SubscriptionType.DownloadHistoricalBars: ProcessBarSubscribe(subscribe); break;
                            case SubscriptionType.DownloadCustomBars: ProcessBarSubscribe(subscribe); break;
                            case SubscriptionType.ReadMinuteBars: ProcessBarSubscribe(subscribe); break;
                            case SubscriptionType.ReadDailyBars: ProcessBarSubscribe(subscribe); break;
                            case SubscriptionType.ReadHistoricalBars: ProcessBarSubscribe(subscribe); break;
                            case SubscriptionType.ReadCustomBars: ProcessBarSubscribe(subscribe); break;
                        }
                        break;
                } break;

            case UnsubscribeMsg unsubscribe:
                ProcessUnsubscribe(unsubscribe);
                break;
        }
    }

    private static IContract GetContract(SubscribeMsg request) {
        return Client.Contracts.Get(new ContractID(request.ContractID));
    }

    /// <summary>
    /// Registers the subscription, replacing any entry with the same ID. Once replay has a real
    /// position, the request window is shifted back by the gap between now and Position, ends one
    /// hour after Position, and has its Subscribe field set to Unsubscribe before going upstream.
    /// </summary>
    void ProcessBarSubscribe(SubscribeMsg request) {
        if (request.Subscribe != SubscribeType.Subscribe)
            throw new Exception("not a subscription");
        _subscriptions.Remove(request.SubscriptionID);
        _subscriptions.Add(request.SubscriptionID, new BarSubscription(request, GetContract(request)));

        var min1800 = new DateTime(1800, 1, 1);
        if (Position > min1800) {
            var startDate = request.StartDate;
            if (startDate < min1800) {
                startDate = min1800;
            }
            request.EndDate = Position.AddHours(1);
            // Example: Position is 3 days behind UtcNow and the start is 10 days ago. The new
            // start is 13 days ago, which is 10 days before Position. A MaxValue start becomes
            // MinValue.
            request.StartDate = startDate != DateTime.MaxValue
                ? startDate - (DateTime.UtcNow - Position)
                : DateTime.MinValue;
            request.Subscribe = SubscribeType.Unsubscribe;
        }

        base.SendUpstream(request);
    }

    /// <summary>
    /// Only real-time requests, those with EndDate MaxValue, are registered for live replay
    /// updates. The stored ticks are then loaded and sent back on the client thread.
    /// </summary>
    private void ProcessTickSubscribe(SubscribeMsg request) {
        var isRealtime = request.EndDate == DateTime.MaxValue;
        // The length of the requested range is taken before the request is clipped, so the clipped
        // window keeps the same length.
        var reqRange = (request.EndDate == DateTime.MaxValue
                ? DateTime.UtcNow
                : request.EndDate) - request.StartDate;
        _subscriptions.Remove(request.SubscriptionID);
        if (isRealtime) {
            _subscriptions.Add(request.SubscriptionID, new BarSubscription(request, GetContract(request)));
        }
        Invoke(() => {
            if (Position == DateTime.MinValue) {
                InitializePosition();
            }

            var endDate = Config.Position;
            // Example: start 09:00, end 10:00 and position 09:40 give an end of 09:40 and a start
            // of 08:40.
            if (endDate < request.EndDate) {
                request.EndDate = endDate;
                request.StartDate = request.StartDate == DateTime.MaxValue
                    ? request.StartDate
                    : endDate - reqRange;
            }
            var ticks = PriceStorage.GetTicks(new Key(
                request.Type, request.ContractID), request.StartDate, request.EndDate);
            var convertedTicks = TickConverter<StoredTick>.Convert(ticks);
            SendDownstream(BarSubscription.GetTicksMsg(convertedTicks, request.SubscriptionID));
        });
    }

    private void ProcessUnsubscribe(UnsubscribeMsg request) {
        if (_subscriptions.ContainsKey(request.SubscriptionID)) {
            _subscriptions.Remove(request.SubscriptionID);
        }
    }

    /// <summary>
    /// Removes the bars from the one spanning the replay position onward. If the subscription has
    /// no last bar yet, it is rebuilt as a trail from stored ticks, and an empty bars message is
    /// queued.
    /// </summary>
    private void CutOff(BarsMsg response) {
        if (response.Bars == null) {
            return;
        }

        InitializePosition();

        var endTime = Config.Position;
        var cutOff = new BarMsg { OpenTimestamp = endTime };
        // The search compares bars by OpenTimestamp through BarComparer. A negative result is the
        // complement of the insertion point.
        var index = response.Bars.BinarySearch(cutOff, new BarComparer());

        if (index < 0) {
            index = ~index;
            if (index == response.Bars.Count) {
                return;
            }
            // Example: bars at 09:00, 09:01 and 09:02 with position 09:01:30 give insertion point
            // 2, so the index becomes 1. Bars 09:01 and 09:02 are then removed and 09:01 is
            // rebuilt from ticks. If every bar is earlier, nothing is cut.
            index = Math.Max(0, index - 1);
        }
        
        var startTime = response.Bars[index].OpenTimestamp;
        if (index == 0) {
            // When every bar is removed, the tick window goes back from the position by the span
            // the response covered.
            startTime = endTime.Add(response.Bars[0].OpenTimestamp - response.Bars[response.Bars.Count - 1].OpenTimestamp);
        }

        response.Bars.RemoveRange(index, response.Bars.Count - index);

        if (_subscriptions.TryGetValue(response.SubscriptionID, out BarSubscription subscription) && subscription.LastBar == null) {
            var key = new Key(SubscriptionType.Tick, subscription.Request.ContractID);
            subscription.AddTrail(response, TickConverter<StoredTick>.Convert(PriceStorage.GetTicks(key, startTime, endTime)));
            Invoke(() => {
                SendDownstream(new BarsMsg() { SubscriptionID = response.SubscriptionID, Bars = new List<BarMsg>() });
            });
        }
    }

    /// <summary>
    /// Each tick advances the replay step, or jumps to SpeedUpTarget. It then replays all stored
    /// responses up to Position in timestamp order and updates queues and bars. Orders on affected
    /// contracts are matched. Finally it sends bar subscription updates, applies order times and
    /// dispatches order requests that have waited long enough.
    /// </summary>
    private void TickTimer_Tick(object sender, EventArgs e) {
        var sw = new Stopwatch();
        sw.Start();

        InitializePosition();

        if (Position != DateTime.MinValue) {
            if (Config.SpeedUpTarget != DateTime.MinValue) {
                // Example: a target 2 s ahead at speed 1 is 2,000 / 16 = 125 steps. At least one
                // step is always taken.
                var steps = (int) Math.Round((Config.SpeedUpTarget - Position).TotalMilliseconds / (Config.SpeedMultiplier * TIMER_INTERVAL));
                _currentStep += Math.Max(1, steps);
                Config.SpeedUpTarget = DateTime.MinValue;
            }
            else {
                _currentStep++;
            }
            Position = _startTime.AddMilliseconds(_currentStep * Config.SpeedMultiplier * TIMER_INTERVAL);
        }

        var responses = new List<KeyValuePair<StoredItem, ReaderBase>>(PriceStorage.GetResponses(Position));

        for (var i = 0; i < responses.Count; i++) {
            // Adding i ticks of 100 ns gives equal timestamps a tie-break in the order they were
            // fetched, which the unstable List.Sort would not keep by itself.
            responses[i].Key.Timestamp = responses[i].Key.Timestamp.AddTicks(i);
        }

        responses.Sort((x, y) => x.Key.Timestamp.CompareTo(y.Key.Timestamp));
        foreach (var pair in responses) {
            var storedResponse = pair.Key;
            var reader = pair.Value;
            if (Position == DateTime.MinValue) {
                Position = storedResponse.Timestamp;
            }

            var response = storedResponse.Response;

            var orderPotentiallyAffected = 0;

            AdjustContractId(response, reader);

            // The replayed message goes through this layer's own SendDownstream override, so the
            // filtering and recording rules there also apply to it.
            SendDownstream(response);
            
            if (response is QuoteMsg quote && quote.LastPrice != null && quote.LastVol.HasValue) {
                // The quote's last trade reduces the queue only when the contract's ticks are not
                // being replayed, so the same trade does not count twice. Orders on the contract
                // are matched either way.
                if (!PriceStorage.IsReplayingTicks(quote.ContractID)) {
                    ReduceWaitingQueue(quote.ContractID, quote.LastPrice.Value, (uint) quote.LastVol.Value);
                }
                orderPotentiallyAffected = quote.ContractID;
            }
            else if (response is DomMsg dom) {
                UpdateWaitingQueue(dom);
            }
            else if (storedResponse is StoredTick tick && tick.Timestamp >= _startTime) {
                UpdateBars(reader.Key, tick);

                if (ReduceWaitingQueue(reader.Key.ContractID, tick.Price, tick.Volume)) {
                    orderPotentiallyAffected = reader.Key.ContractID;
                }
            }

            if (orderPotentiallyAffected != default(int)) {
                OrderMatching(orderPotentiallyAffected);
            }
        }

        _subscriptions.Values.ForEach(bs => bs.CreateResponse().IfSome(msg => SendDownstream(msg)));

        CheckOrderTimes();

        DispatchAllOrderRequest();
        sw.Stop();
        // The time spent in this tick is taken off the next interval, with a floor of 1 ms.
        // Example: 10 ms of work gives a 6 ms interval.
        _tickTimer.Interval = Math.Max(1, TIMER_INTERVAL - (int)sw.ElapsedMilliseconds);
    }

    /// <summary>
    /// Stored quotes and depth carry the contract ID of the reader key that produced them,
    /// replacing the stored one.
    /// </summary>
    private static void AdjustContractId(IMsg response, ReaderBase reader) {
        if (response is QuoteMsg quote) {
            quote.ContractID = reader.Key.ContractID;
        }
        if (response is DomMsg dom) {
            dom.ContractID = reader.Key.ContractID;
        }
    }

    /// <summary>
    /// Only lowers the queue of limit orders whose price appears in the first seven levels (index
    /// 0–6) on their side of the book. A larger size never raises the estimate.
    /// </summary>
    private void UpdateWaitingQueue(DomMsg domMsg) {
        var orders = new List<Order>(_orders.Values);
        foreach (var order in orders) {
            if (order.Contract.ID.Value == domMsg.ContractID
                    && order.TORLAFENOrderVersion.Type == OrderType.Limit) {
                var priceLevels = order.IsBuy ? domMsg.Bids : domMsg.Asks;
                if (priceLevels != null) {
                    var pos = priceLevels.FindIndex(x => IsDoubleEqual(x.Price, order.TORLAFENOrderVersion.Price.GetValueOrDefault()));
                    if (pos > -1 && pos < 7) {
                        var level = priceLevels[pos];
                        if (level.Size < order.TickQueue) {
                            order.TickQueue = level.Size;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Trades at a limit order's price take volume from its queue, stopping at zero. Example: queue
    /// 50 and a trade of 20 leave 30, and a further 40 gives 0. Returns true if any matching
    /// order's queue is zero, including one that was zero already.
    /// </summary>
    private bool ReduceWaitingQueue(int contractID, double price, uint qty) {
        var affectedOrders = _orders.Values
            .Where(order => order.TORLAFENOrderVersion.Type == OrderType.Limit)
            .Where(order => order.Contract.ID.Value == contractID)
            .Where(order => IsDoubleEqual(order.TORLAFENOrderVersion.Price.GetValueOrDefault(), price))
            .ToList();

        affectedOrders.ForEach(order => {
            order.TickQueue = order.TickQueue > qty ? order.TickQueue - qty : 0;
        });
        
        return affectedOrders.Any(order => order.TickQueue == 0);
    }

    /// <summary>
    /// Every subscription on the tick's contract receives the tick, whatever its subscription type.
    /// </summary>
    private void UpdateBars(Key key, StoredTick tick) {
        foreach (var subscription in _subscriptions.Values) {
            if (subscription.Request.ContractID == key.ContractID) {

                subscription.AddTick(tick);
            }
        }
    }

    /// <summary>
    /// Starts the clock at the first stored time when no position exists. Because the getter
    /// reports MinValue while the tick timer is off, this runs on every call until TurnOn enables
    /// the timer.
    /// </summary>
    private void InitializePosition() {
        if (Position == DateTime.MinValue) {
            Position = PriceStorage.GetFirstAvailable();
            PriceStorage.TicksOnStart(Config.Completed);
        }
    }
    #endregion
}
}
