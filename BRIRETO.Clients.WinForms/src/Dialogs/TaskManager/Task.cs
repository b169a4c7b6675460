/*
 * A scheduled order task that is saved to XML, fires on its Schedule and sends an order.
 * StartTimer arms a WinForms timer for the schedule's next fire time. TimerTick sends the order
 * through TakePosition when that time is reached and then rearms the timer. GetOrderDraft builds
 * either a fixed order or a market order that moves the net position to Qty. The last order sent
 * is kept, so IsRelevant can retire the task once that order fills; tasks sort with relevant ones
 * first.
 */
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using static BRIRETO.Clients.WinForms.Classes.Hub;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Controls.Scheduler;
using BRIRETO.Domain.Common.Logging;
using BRIRETO.WinForms.Classes;
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Dialogs.TaskManager
{
    [XmlSerializableAttribute]
    public class Task : IComparable<Task>
    {
        /// <summary>
        /// Shared by all instances; Interlocked keeps ids unique even when tasks are created on
        /// several threads.
        /// </summary>
        private static long _idCounter;
        private readonly long _id;
        private string _accountName = string.Empty;
        private IAccount _account;
        private IContract _contract;
        private string _symbol = string.Empty;
        private System.Windows.Forms.Timer _timer;
        private DateTime _nextFireTime = DateTime.MaxValue;
        /// <summary>
        /// Last order sent by TakePosition; IsOrderStopped reads it.
        /// </summary>
        private IOrder _underlyingOrder;

        public Task()
        {
            _id = System.Threading.Interlocked.Increment(ref _idCounter);
        }

        private ITalriTia Client => Global.Client;

        public string AccountName
        {
            get => _accountName;
            // Setting the name also resolves the account, so setting the name, as XML
            // deserialization does, fills the account too.
            set
            {
                _accountName = value;
                _account = Client.Accounts.Get(_accountName);
            }
        }

        public string Symbol
        {
            get => _symbol;
            set
            {
                _symbol = value;
                _contract = Client.Contracts.Get(_symbol);
            }
        }

        public int Qty { get; set; }

        public bool IsAbsolutePos { get; set; }

        public OrderType OrderType { get; set; }

        public double Price { get; set; }

        public double PriceAux { get; set; }

        public int Volume { get; set; }

        public double Delta { get; set; }

        public OrderFlags OrderFlag { get; set; }

        public OrderSide OrderSide { get; set; }

        public Schedule Schedule { get; set; } = new Schedule();

        public bool IsConfirm { get; set; } = true;

        public bool StopTaskWhenFilled { get; set; }

        public event TaskEventHandler TaskFired;

        [XmlIgnore]
        public string OrderString
        {
            get
            {
                // Absolute mode lists side, quantity, symbol, prices laid out by the order type's
                // format string, and flags; otherwise it describes the target position.
                if (IsAbsolutePos)
                {
                    return $"{OrderSide} {Qty} {Symbol} {string.Format(OrderType.ToFormat(), GetPriceStr(Price), GetPriceStr(PriceAux))} {OrderFlag}";
                }
                else
                {
                    return $"Take {Qty} Pos on {Symbol}";
                }
            }
        }

        [XmlIgnore]
        public IAccount Account
        {
            // Resolved lazily from AccountName when the field is still null.
            get { return _account ?? (_account = Client.Accounts.Get(AccountName)); }
            set
            {
                // A null value is ignored, so the current account and name stay as they are.
                if (value is null) { return; }
                _account = value;
                _accountName = _account.Spec;
            }
        }

        [XmlIgnore]
        public bool IsRelevant
        {
            get { return IsScheduleRelevant && !IsOrderStopped; }
        }

        [XmlIgnore]
        public IContract Contract
        {
            get { return _contract ?? (_contract = Client.Contracts.Get(Symbol)); }
            set
            {
                if (value is null) { return; }
                _contract = value;
                _symbol = _contract.Symbol;
            }
        }

        private bool IsOrderStopped
        {
            // Without StopTaskWhenFilled, a filled order never stops the task.
            get { return _underlyingOrder != null && _underlyingOrder.IsFilled && StopTaskWhenFilled; }
        }

        private bool IsScheduleRelevant
        {
            get
            {
                var now = DateTime.Now;
                // A next fire time within one second from now counts as spent; this matches the
                // one-second early margin in TimerTick.
                return Schedule.GetNextFireTime() > now + TimeSpan.FromSeconds(1);
            }
        }

        public void StopTimer()
        {
            _timer?.Stop();
        }

        public void StartTimer()
        {
            if (!IsRelevant)
            {
                return;
            }
            if (_timer == null)
            {
                _timer = new System.Windows.Forms.Timer();
                _timer.Tick += TimerTick;
            }
            else
            {
                _timer.Stop();
            }

            _nextFireTime = Schedule.GetNextFireTime();

            // The interval is capped at int.MaxValue ms, about 24.8 days. For a fire time 30 days
            // ahead, the first tick finds it not yet due, and StartTimer rearms for the remaining
            // 5.2 days or so.
            var interval = (ulong)(_nextFireTime - DateTime.Now).TotalMilliseconds;
            _timer.Interval = interval > int.MaxValue ? int.MaxValue : (int)interval;
            _timer.Start();
        }

        private string GetPriceStr(double price)
        {
            // Falls back to at most two decimals when the contract is not resolved.
            return Contract is null ? price.ToString("0.##") : Contract.PriceToString(price);
        }

        private void TimerTick(object sender, EventArgs e)
        {
            // Stopped first so no further tick arrives while the order is being sent.
            _timer.Stop();
            var now = DateTime.Now;
            // A tick less than a second early still counts as due. An earlier tick comes only from
            // the capped interval and just leads to rearming.
            if (now >= _nextFireTime || (_nextFireTime - now).TotalSeconds < 1)
            {
                // A failed send is logged, and TaskFired is still raised.
                try { TakePosition(); }
                catch (Exception ex) { Log.WriteLine(Severity.Error, "{0}", ex); }
                TaskFired?.Invoke(this);
            }
            // Rearms for the next occurrence, or does nothing if the task is no longer relevant.
            StartTimer();
        }

        private void TakePosition()
        {
            if (!Client.Connection.Aggregate.IsConnected)
            {
                return;
            }

            var draft = GetOrderDraft();
            // The draft is kept only if Validate returns no errors.
            draft = draft.Where(orderDraft => orderDraft.Validate(Client).IsEmpty());
            draft.IfSome(orderDraft =>
            {
                var confStrategy = Global.GlobalConfig.Alerts.ConfirmationOrder;
                // The global confirmation setting is swapped for this task's IsConfirm during the
                // send and then put back.
                Global.GlobalConfig.Alerts.ConfirmationOrder = IsConfirm;
                _underlyingOrder = Orders.SendOrder(orderDraft, IsConfirm);
                Global.GlobalConfig.Alerts.ConfirmationOrder = confStrategy;
            });
        }

        private Option<Classes.Drafts.UINewOrderDraft> GetOrderDraft()
        {
            // Reading the properties here also fills _account and _contract, which GetPosVolume
            // reads directly.
            if (Account is null || Contract is null) return None;
            var now = DateTime.Now;
            var orderDraft = new Classes.Drafts.UINewOrderDraft
            {
                Account = Optional(Account),
                Contract = Contract,
                Comments = "Scheduled Order"
            };
            if (IsAbsolutePos)
            {
                orderDraft.Flags = OrderFlag;
                orderDraft.Type = OrderType;
                // Only as many prices as the order type uses are set; the rest stay null.
                orderDraft.Price = OrderType.GetPriceCount() > 0 ? Price : (double?)null;
                orderDraft.Price2 = OrderType.GetPriceCount() > 1 ? PriceAux : (double?)null;
                // Extra order data is filled in by order type: iceberg volume, trailing-stop
                // delta, or cleared for any other type.
                switch (OrderType)
                {
                    case OrderType.Iceberg:
                        orderDraft.SetIcebergData(Volume);
                        break;
                    case OrderType.TrailingStop:
                    case OrderType.TrailingStopLimit:
                        Orders.SetTrailingStopData(orderDraft, Contract, Delta);
                        break;
                    default:
                        orderDraft.ClearExtData();
                        break;
                }
                orderDraft.End = GetEnd(now);
                orderDraft.Quantity = Qty;
                orderDraft.Side = OrderSide;
            }
            else
            {
                orderDraft.Type = OrderType.Market;
                // With Qty 5 and a net position of -2, delta is 7, so this buys 7 at market. A
                // delta of zero or less gives a sell.
                var delta = Qty - GetPosVolume();
                orderDraft.Quantity = Math.Abs(delta);
                orderDraft.Side = delta > 0 ? OrderSide.Buy : OrderSide.Sell;
            }
            return orderDraft;
        }

        private DateTime? GetEnd(DateTime now)
        {
            // Hourly schedules and schedules without a stop time leave the order with no end time.
            if (!Schedule.UseStopTime || Schedule.ScheduleKind == ScheduleKind.Hourly)
            {
                return null;
            }
            var todayStopTime = now.Date + Schedule.StopTime.TimeOfDay;
            // At 15:00 with a stop time of 14:00, the end moves to 14:00 tomorrow; it is then
            // converted to UTC.
            if (now - todayStopTime >= TimeSpan.FromSeconds(1))
            {
                todayStopTime += TimeSpan.FromHours(24);
            }

            return todayStopTime.ToUniversalTime();
        }

        private int GetPosVolume()
        {
            var pos = _account.AvgPositions.Lookup(_contract);
            return pos.Map(p => p.Net.Volume).IfNone(0);
        }

        public int CompareTo(Task other)
        {
            if (this.IsRelevant != other.IsRelevant)
            {
                // Negated because true sorts after false, so this puts relevant tasks first.
                return -1 * this.IsRelevant.CompareTo(other.IsRelevant);
            }
            var res = Schedule.CompareTo(other.Schedule);
            if (res == 0)
            {
                // Equal schedules fall back to creation order, so two different tasks never
                // compare as equal.
                return _id.CompareTo(other._id);
            }
            return res;
        }
    }
}
