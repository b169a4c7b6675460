// Part of the plain stand-in for the trading server, which can't be had here (see Program.cs): a user's accounts and orders.
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Msgs.Accounts;
using BRIRETO.Api.Msgs.ClearingHouses;
using BRIRETO.Api.Msgs.Connection;
using BRIRETO.Api.Msgs.Messaging;
using BRIRETO.Api.Msgs.Order;
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using BRIRETO.Api.Msgs.Order.Received.Connection;
using BRIRETO.Api.Msgs.Order.Received.Orders;
using BRIRETO.Api.Msgs.Order.Sent.Orders;
using BRIRETO.Api.Msgs.Users;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.AllocBlock;
using BRIRETO.Api.Values.PostAlloc;
using BRIRETO.Api.Values.Orders;

namespace TradingServer
{
    internal sealed class Order
    {
        public OrderCreatedMsg Created;
        public readonly List<NewOrderVersionMsg> Versions = new List<NewOrderVersionMsg>();
        public readonly List<OrderCommandMsg> Commands = new List<OrderCommandMsg>();
        public readonly List<OrderStateMsg> States = new List<OrderStateMsg>();
        public readonly List<OrderFillMsg> Fills = new List<OrderFillMsg>();
        public bool Triggered;
        /// <summary>The orders an allocation block's order (on a wash account) gives its accounts: filled with it.</summary>
        public readonly List<Order> Children = new List<Order>();
        /// <summary>An allocation block's order: its working children fill with it and hold the positions (a post-allocated order's children are filled).</summary>
        public bool FillsChildren => Children.Any(c => c.IsWorking);
        public bool IsChild;
        public readonly List<Order> Linked = new List<Order>();
        public Order Oco;

        public int ID => Created.OrderID;
        public NewOrderVersionMsg Version => Versions[Versions.Count - 1];
        public bool IsWorking => States[States.Count - 1].NewState == OrderState.Working;
        public bool IsHeld => States[States.Count - 1].NewState == OrderState.Held;
        public int Filled => Fills.Where(f => f.ContractID == Created.ContractID).Sum(f => f.Quantity);
        public bool IsBuy => Created.Side == OrderSide.Buy || Created.Side == OrderSide.BuyToCover;
    }

    /// <summary>The net position of an account in a contract at its average price.</summary>
    internal sealed class Position
    {
        public int Net;
        public double Avg;

        /// <summary>Adds a fill (quantity signed by side); returns the profit it realized.</summary>
        public double Apply(int qty, double price, double contractSize)
        {
            var closing = Net * qty < 0 ? Math.Min(Math.Abs(qty), Math.Abs(Net)) : 0;
            var realized = closing * (price - Avg) * Math.Sign(Net) * contractSize;
            var opening = Math.Abs(qty) - closing;
            var net = Net + qty;
            if (opening > 0) Avg = Net * qty > 0 ? (Avg * Math.Abs(Net) + price * opening) / Math.Abs(net) : price;
            Net = net;
            if (Net == 0) Avg = 0;
            return realized;
        }
    }

    internal sealed class Account
    {
        public AccountMsg Msg;
        public double Cash;
        public long Snapshot;
        public readonly Dictionary<int, Position> Positions = new Dictionary<int, Position>();
    }

    /// <summary>A user of the stand-in: one account with a starting cash balance; orders fill at the walk's bid or ask when marketable.</summary>
    internal sealed partial class Trader
    {
        public const double StartingCash = 100000;
        private readonly Server _server;
        public readonly UserMsg Self;
        public readonly string Password;
        public readonly List<Account> Accounts = new List<Account>();
        public readonly Dictionary<int, Order> Orders = new Dictionary<int, Order>();
        /// <summary>The allocation blocks the user's Allocation Block Manager submitted last.</summary>
        public List<BRIRETO.Api.Msgs.Allocation.Desc.AllocationBlockDescMsg> Blocks = new List<BRIRETO.Api.Msgs.Allocation.Desc.AllocationBlockDescMsg>();
        public OrderSession Session;

        public Trader(Server server, int n, string name, string password)
        {
            _server = server;
            Password = password;
            Self = new UserMsg { ID = n, Name = name, IsOnline = true, Contact = name };
            Accounts.Add(new Account
            {
                Cash = StartingCash,
                Msg = new AccountMsg { ID = 100 + n, Spec = name.ToUpperInvariant() + "-1", Type = AccountType.Customer, ClearingID = 1, BaseCurrencyID = _server.Catalog.Currencies[0].ID }
            });
            // the file's further accounts of this user (a wash account takes allocation blocks' orders; their children need its post-allocation permission)
            foreach (var f in _server.Catalog.Accounts.Where(f => f[1] == name))
            {
                var type = (AccountType)Enum.Parse(typeof(AccountType), f[3]);
                Accounts.Add(new Account
                {
                    Cash = type == AccountType.Wash ? 0 : StartingCash,
                    Msg = new AccountMsg
                    {
                        ID = 100 * (Accounts.Count + 1) + n, Spec = name.ToUpperInvariant() + "-" + f[2], Type = type, ClearingID = 1, BaseCurrencyID = _server.Catalog.Currencies[0].ID,
                        PostAllocationPermission = (PostAllocationPermission)Enum.Parse(typeof(PostAllocationPermission), f[4])
                    }
                });
            }
        }

        private void Send(IOrderResponseMsg msg)
        {
            if (Session != null && !Session.IsClosed) Session.Send(msg);
        }

        public OrderLoginResponseMsg LoginResponse()
        {
            var catalog = _server.Catalog;
            var used = Orders.Values.Select(o => o.Created.ContractID).Concat(Accounts.SelectMany(a => a.Positions.Keys)).Distinct();
            return new OrderLoginResponseMsg
            {
                Self = Self, PasswordExpirationDate = DateTime.MinValue,
                Exchanges = catalog.Exchanges, Currencies = catalog.Currencies, ContractGroups = catalog.Groups,
                BaseContracts = catalog.Bases.Values.ToList(), Contracts = Catalog.WithParents(used.Select(id => catalog.Contracts[id])),
                ClearingHouses = new List<ClearingHouseMsg> { new ClearingHouseMsg { ID = 1, Name = "Stand-in Clearing" } },
                Accounts = Accounts.Select(a => a.Msg).ToList(), UserProperties = catalog.Properties, Margins = catalog.Margins, AllocationBlocks = Blocks,
                Orders = Orders.Values.Select(o => o.Created).ToList(),
                Versions = Orders.Values.SelectMany(o => o.Versions).ToList(),
                Commands = Orders.Values.SelectMany(o => o.Commands).ToList(),
                OrderStates = Orders.Values.SelectMany(o => o.States).ToList(),
                Fills = Orders.Values.SelectMany(o => o.Fills).ToList(),
                OrderLinks = Orders.Values.SelectMany(o => o.Linked.Select(l => new BRIRETO.Api.Msgs.Orders.OrderLinkMsg { ParentID = o.ID, ChildID = l.ID })).ToList(),
                OCOOrderLinks = Orders.Values.Where(o => o.Oco != null && o.ID < o.Oco.ID).Select(o => new BRIRETO.Api.Msgs.Orders.OcoOrderLinkMsg { FirstOrderID = o.ID, SecondOrderID = o.Oco.ID }).ToList(),
                Positions = Accounts.SelectMany(a => a.Positions.Where(p => p.Value.Net != 0).Select(p => ToMsg(a, p.Key, p.Value))).ToList(),
                CashHistory = Accounts.Select(Balance).ToList(),
                Relations = Relations(), ReadChannels = Channels(), WriteChannels = new List<NotificationChannelMsg> { Channel },
                NotificationMessages = Notifications(), ChatMessages = Chats, LoggedUserClients = new List<LoggedInUserSessionMsg> { Login }
            };
        }

        private static PositionMsg ToMsg(Account a, int contractID, Position p) => new PositionMsg
        {
            AccountID = a.Msg.ID, ContractID = contractID, Timestamp = DateTime.UtcNow,
            LongPosition = Math.Max(p.Net, 0), ShortPosition = Math.Max(-p.Net, 0),
            AvgPriceLong = p.Net > 0 ? p.Avg : 0, AvgPriceShort = p.Net < 0 ? p.Avg : 0
        };

        /// <summary>Cash, and the net liquidating value: cash with the open positions marked at the walk's last price.</summary>
        private CashBalanceMsg Balance(Account a) => new CashBalanceMsg
        {
            AccountID = a.Msg.ID, CurrencyID = a.Msg.BaseCurrencyID, Date = DateTime.UtcNow.Date, Cash = a.Cash, SnapshotID = ++a.Snapshot,
            Amount = a.Cash + a.Positions.Sum(p =>
            {
                var c = _server.Catalog.Contracts[p.Key];
                return p.Value.Net * (_server.Walk(c).Last - p.Value.Avg) * c.Msg.ContractSize;
            })
        };

        private static string Check(NewOrderVersionMsg v, int filled)
        {
            if (v.Quantity <= filled) return "Quantity must exceed the filled quantity";
            switch (v.Type)
            {
                case OrderType.Market: return null;
                case OrderType.Limit:
                case OrderType.Stop: return v.Price == null ? "Price missing" : null;
                case OrderType.StopLimit: return v.Price == null || v.Price2 == null ? "Prices missing" : null;
                default: return $"Order type {v.Type} is not served by the stand-in";
            }
        }

        private static NewOrderVersionMsg ToVersion(int id, int orderID, BRIRETO.Api.Msgs.Orders.OrderVersionMsg v) => new NewOrderVersionMsg
        {
            ID = id, OrderID = orderID, Quantity = v?.Quantity ?? 0, Type = v?.Type ?? OrderType.Undefined, Price = v?.Price, Price2 = v?.Price2,
            Flags = v?.Flags ?? OrderFlags.None, Comments = v?.Comments ?? "", Start = v?.Start, End = v?.End, ExecInst = v?.ExecInst ?? default(ExecInst),
            DeltaTicks = v?.DeltaTicks, DeltaTicks2 = v?.DeltaTicks2
        };

        /// <summary>An OSO: the first order works; the other (with its OCO partner) is held, linked from the start, until the first fills; a fill or
        /// cancel of one of the pair cancels the other.</summary>
        public void SubmitOso(CreateOsoOrderMsg m)
        {
            var main = Submit(m.Main, fill: false);
            var other = Submit(m.Other, main);
            if (m.Oco != null) Submit(m.Oco, main, oco: other);
            if (main.IsWorking) TryFill(main);
        }

        /// <summary>An OCO: both orders work, linked before either can fill; a fill or cancel of one cancels the other.</summary>
        public void SubmitOco(CreateOcoOrderMsg m)
        {
            var first = Submit(m.Leg1, fill: false);
            var second = Submit(m.Leg2, oco: first, fill: false);
            foreach (var o in new[] { first, second }.Where(o => o.IsWorking)) TryFill(o);
        }

        /// <summary>Confirms the order under a server id (its first command and version take that id too), then works (or is held until the
        /// order that triggers it fills), fills (unless told not to yet) or rejects it; linked to its trigger and OCO partner before it works.</summary>
        public Order Submit(CreateOrderMsg m, Order trigger = null, AllocationBlockMsg block = null, Order oco = null, bool fill = true)
        {
            var now = DateTime.UtcNow;
            var id = _server.NextId();
            var o = new Order
            {
                Created = new OrderCreatedMsg
                {
                    OrderID = id, RefOrderID = id, ContractID = m.Order.ContractID, UserID = Self.ID, AccountID = m.Order.AccountID,
                    Side = m.Order.Side, Comments = m.Order.Comments, Timestamp = now
                },
                Oco = oco
            };
            if (oco != null) oco.Oco = o;
            o.Versions.Add(ToVersion(id, id, m.Version));
            o.States.Add(new OrderStateMsg { ID = _server.NextId(), OrderID = id, NewState = OrderState.Submitted, Timestamp = now });
            Orders.Add(id, o);
            Send(new OrderConfirmedMsg { ReplaceLocalID = m.Order.ID, OrderID = id, StateID = o.States[0].ID, ParentOrderID = trigger?.ID, OcoFirstOrderID = oco?.ID, Timestamp = now,
                CustomCompoundContractID = m.Order.CustomCompound != null && m.Order.ContractID != 0 ? m.Order.ContractID : (int?)null });

            var refusal = Accounts.All(a => a.Msg.ID != o.Created.AccountID) ? "Unknown account" :
                !_server.Catalog.Contracts.ContainsKey(o.Created.ContractID) ? "Unknown contract" :
                o.Created.Side == OrderSide.None || o.Created.Side == OrderSide.Invalid ? "No side" :
                Check(o.Version, 0);
            Command(o, id, CommandType.Create, refusal, m.Command);
            var held = refusal == null && trigger != null && trigger.Filled == 0;
            if (held) trigger.Linked.Add(o);
            SetState(o, refusal != null ? OrderState.Rejected : held ? OrderState.Held : OrderState.Working, refusal);
            Print("Order", o, refusal ?? (held ? "held" : "working"));
            if (refusal == null && block != null)
            {
                var members = block.AllocationMap.Where(p => Accounts.Any(a => a.Msg.ID == p.AccountID)).ToList();
                var children = Allocate(o, block.AllocationRule, members.Select(p => (p.AccountID, p.Weight)).ToList());
                for (var i = 0; i < members.Count; i++) members[i].ChildOrderID = children[i];
                block.OrderID = o.ID;
                Send(block);
            }
            if (refusal == null && !held && fill) TryFill(o);
            return o;
        }

        /// <summary>An allocation block's order: one working child order a member account, its quantity by the block's rule (the rest to the first ones); the children's ids.</summary>
        private List<int> Allocate(Order root, AllocationRule rule, List<(int AccountID, int Weight)> members)
        {
            var qty = root.Version.Quantity;
            var total = rule == AllocationRule.AssignEqually ? members.Count : members.Sum(p => p.Weight);
            var shares = members.Select(p => rule == AllocationRule.Fixed ? p.Weight : qty * (rule == AllocationRule.AssignEqually ? 1 : p.Weight) / Math.Max(total, 1)).ToList();
            for (var i = 0; rule != AllocationRule.Fixed && shares.Sum() < qty; i = (i + 1) % shares.Count) shares[i]++;
            var ids = new List<int>();
            for (var i = 0; i < members.Count; i++)
            {
                ids.Add(0);
                if (shares[i] <= 0) continue;
                var id = _server.NextId();
                var child = new Order { IsChild = true, Created = new OrderCreatedMsg
                {
                    OrderID = id, RefOrderID = id, RootABOrderID = root.ID, ContractID = root.Created.ContractID, UserID = Self.ID,
                    AccountID = members[i].AccountID, Side = root.Created.Side, Comments = root.Created.Comments, Timestamp = DateTime.UtcNow
                } };
                var version = ToVersion(_server.NextId(), id, null);
                version.Quantity = shares[i]; version.Type = root.Version.Type; version.Price = root.Version.Price; version.Price2 = root.Version.Price2;
                child.Versions.Add(version);
                Orders.Add(id, child);
                root.Children.Add(child);
                Send(child.Created);
                Send(version);
                SetState(child, OrderState.Working, null);
                ids[i] = id;
            }

            return ids;
        }

        /// <summary>Post-allocation of an order's fills (on an account with the permission) to the user's accounts: a filled child order each, at the allocation price, out of the order's account.</summary>
        public void PostAllocate(BRIRETO.Api.Msgs.Order.Sent.Allocation.PostAllocationRequest r)
        {
            var block = r.Instruction?.AllocationBlock;
            var result = !Orders.TryGetValue(r.OrderID, out var o) || o.Children.Count > 0 || block?.AllocationMap == null ? PostAllocationValidationResult.E05_InvalidParameters :
                o.Filled == 0 ? PostAllocationValidationResult.E08_MayBeAppliedToFilledOrders :
                Accounts.First(a => a.Msg.ID == o.Created.AccountID).Msg.PostAllocationPermission == PostAllocationPermission.None ? PostAllocationValidationResult.E13_NoPAPermitionAccount :
                block.AllocationMap.Any(p => p.AccountID == null || Accounts.All(a => a.Msg.ID != p.AccountID)) ? PostAllocationValidationResult.E06_NoPostAllocationAccount :
                block.AllocationMap.Sum(p => p.Weight) != o.Filled ? PostAllocationValidationResult.E02_QuantityMismatch :
                PostAllocationValidationResult.Success;
            if (result == PostAllocationValidationResult.Success)
            {
                var children = Allocate(o, AllocationRule.Fixed, block.AllocationMap.Select(p => (p.AccountID.Value, p.Weight)).ToList()); // the lots of each account
                var contract = _server.Catalog.Contracts[o.Created.ContractID];
                var price = o.Fills.Last().Price;
                for (var i = 0; i < children.Count; i++)
                {
                    block.AllocationMap[i].ChildOrderID = children[i];
                    var p = block.AllocationMap[i].AllocationPrice;
                    Fill(Orders[children[i]], block.AllocationMap[i].Weight, p != 0 ? p : price, contract);
                }

                // the allocated fills leave the order's account
                var account = Accounts.First(a => a.Msg.ID == o.Created.AccountID);
                account.Cash += account.Positions[contract.Msg.ID].Apply(o.IsBuy ? -o.Filled : o.Filled, price, contract.Msg.ContractSize);
                Send(ToMsg(account, contract.Msg.ID, account.Positions[contract.Msg.ID]));
                Send(Balance(account));
            }

            Send(new PostAllocationResponse { OrderID = r.OrderID, Instruction = r.Instruction, ValidationResult = result });
            _server.Log($"Post-allocation of order {r.OrderID} of {Self.Name}: {result}");
        }

        public void Modify(ModifyOrderMsg m)
        {
            if (!Confirm(m.Command.ID, m.Command.OrderID, out var o, out var id)) return;
            var version = ToVersion(id, o.ID, m.Version);
            var refusal = o.IsWorking ? Check(version, o.Filled) : "Order is not working";
            if (refusal == null) o.Versions.Add(version);
            Command(o, id, CommandType.Modify, refusal, m.Command);
            Print("Modify", o, refusal ?? "modified");
            if (refusal == null) TryFill(o);
        }

        public void Cancel(CancelOrderMsg m)
        {
            if (!Confirm(m.ID, m.OrderID, out var o, out var id)) return;
            var refusal = o.IsWorking || o.IsHeld ? null : "Order is not working";
            Command(o, id, CommandType.Cancel, refusal, new OrderCommandMsg { SenderLocation = m.SenderLocation, Tag50 = m.Tag50 });
            if (refusal == null) SetState(o, OrderState.Cancelled, null);
            if (refusal == null) o.Children.Where(c => c.IsWorking).ToList().ForEach(c => SetState(c, OrderState.Cancelled, null));
            Print("Cancel", o, refusal ?? "cancelled");
            if (refusal == null) o.Linked.Concat(new[] { o.Oco }).ToList().ForEach(l => CancelLinked(l, "Its linked order was cancelled"));
        }

        /// <summary>One line of the server's output for an order received, modified, cancelled or filled.</summary>
        private void Print(string what, Order o, string result)
        {
            var v = o.Version;
            var contract = _server.Catalog.Contracts.TryGetValue(o.Created.ContractID, out var c) ? c.Symbol : o.Created.ContractID.ToString();
            _server.Log($"{what} {o.ID} of {Self.Name}: {o.Created.Side} {v.Quantity} {contract} {v.Type}{(v.Price != null ? " " + v.Price : "")}{(v.Price2 != null ? " " + v.Price2 : "")}: {result}");
        }

        /// <summary>Gives a command of the client (local id) its server id.</summary>
        private bool Confirm(int localID, int orderID, out Order o, out int id)
        {
            id = 0;
            if (!Orders.TryGetValue(orderID, out o))
            {
                Send(new ErrorMsg { Message = $"Unknown order {orderID}", UserID = Self.ID });
                return false;
            }

            id = _server.NextId();
            Send(new OrderCommandConfirmedMsg { ReplaceLocalOrderID = localID, OrderID = orderID, CommandID = id, Timestamp = DateTime.UtcNow });
            return true;
        }

        private void Command(Order o, int id, CommandType type, string refusal, OrderCommandMsg sent)
        {
            var now = DateTime.UtcNow;
            var c = new OrderCommandMsg
            {
                ID = id, OrderID = o.ID, Timestamp = now, Type = type, State = refusal == null ? CommandState.Succeeded : CommandState.Rejected,
                ResultComments = refusal ?? "", ResultTimestamp = now, SubmissionType = sent?.SubmissionType ?? default(SubmissionType),
                SenderLocation = sent?.SenderLocation, Tag50 = sent?.Tag50
            };
            o.Commands.Add(c);
            Send(c);
        }

        private void SetState(Order o, OrderState state, string comments)
        {
            var s = new OrderStateMsg { ID = _server.NextId(), OrderID = o.ID, NewState = state, Comments = comments, Timestamp = DateTime.UtcNow };
            o.States.Add(s);
            Send(s);
        }

        /// <summary>Cancels a linked order (an OCO partner, or one held by a cancelled order) while it works or is held.</summary>
        private void CancelLinked(Order o, string comments)
        {
            if (o == null || !o.IsWorking && !o.IsHeld) return;
            SetState(o, OrderState.Cancelled, comments);
            Print("Cancel", o, comments);
        }

        public void OnPrice(Walk walk)
        {
            // (a fill of one of an OCO pair cancels the other meanwhile)
            foreach (var o in Orders.Values.Where(o => o.IsWorking && !o.IsChild && o.Created.ContractID == walk.Contract.Msg.ID).ToList()) if (o.IsWorking) TryFill(o);
        }

        /// <summary>Fills the open quantity at the ask (buy) or bid (sell) when the order is marketable there: a limit order (but an allocation
        /// block's and a spread's) at most the size the DOM shows there, its rest working on.</summary>
        private void TryFill(Order o)
        {
            var contract = _server.Catalog.Contracts[o.Created.ContractID];
            var walk = _server.Walk(contract);
            var price = o.IsBuy ? walk.Ask : walk.Bid;
            var v = o.Version;
            bool Reached(double? p) => o.IsBuy ? price >= p : price <= p;
            bool Within(double? p) => o.IsBuy ? price <= p : price >= p;
            o.Triggered |= (v.Type == OrderType.Stop || v.Type == OrderType.StopLimit) && Reached(v.Price);
            var marketable = v.Type == OrderType.Market || v.Type == OrderType.Limit && Within(v.Price) ||
                             v.Type == OrderType.Stop && o.Triggered || v.Type == OrderType.StopLimit && o.Triggered && Within(v.Price2);
            if (!marketable) return;

            var open = v.Quantity - o.Filled;
            var qty = v.Type == OrderType.Limit && !o.FillsChildren && contract.Legs == null ? Math.Min(open, walk.Size(0)) : open;
            Fill(o, qty, price, contract, qty == open);
            o.Children.Where(c => c.IsWorking).ToList().ForEach(c => Fill(c, c.Version.Quantity - c.Filled, price, contract));
        }

        private void Fill(Order o, int qty, double price, Listed contract, bool whole = true)
        {
            if (contract.Legs != null)
            {
                // leg by leg: each but the last at its last price, the last at the price that makes up the spread's
                var q = contract.Msg.Compound.Legs;
                var prices = contract.Legs.Select(l => _server.Walk(l).Last).ToList();
                prices[q.Count - 1] = Math.Round((price - q.Take(q.Count - 1).Select((l, i) => l.Quantity * prices[i]).Sum()) / q[q.Count - 1].Quantity, 8);
                for (var i = 0; i < q.Count; i++)
                    FillLeg(o, qty * Math.Abs(q[i].Quantity), prices[i], contract.Legs[i], q[i].Quantity > 0 ? FillType.CompoundLegBuy : FillType.CompoundLegSell);
            }
            else FillLeg(o, qty, price, contract, FillType.Regular);

            if (whole) SetState(o, OrderState.Filled, null);
            Print("Fill", o, $"{qty} at {price}{(whole ? "" : ", the rest working")}");
        }

        /// <summary>A fill in one contract (a spread's leg: in the order's direction or against it), with the account's position and balance.</summary>
        private void FillLeg(Order o, int qty, double price, Listed contract, FillType type)
        {
            var fill = new OrderFillMsg
            {
                ID = _server.NextId(), OrderID = o.ID, Quantity = qty, Price = price, FillType = type, ContractID = contract.Msg.ID,
                Commission = contract.Commission * qty, CommissionCurrencyID = contract.Base.CurrencyID, IsActive = true, Timestamp = DateTime.UtcNow
            };
            o.Fills.Add(fill);
            Send(fill);
            if (o.FillsChildren) return; // an allocation block's order: its children hold the positions

            var account = Accounts.First(a => a.Msg.ID == o.Created.AccountID);
            if (!account.Positions.TryGetValue(contract.Msg.ID, out var position)) account.Positions.Add(contract.Msg.ID, position = new Position());
            account.Cash += position.Apply(o.IsBuy ^ type == FillType.CompoundLegSell ? qty : -qty, price, contract.Msg.ContractSize) - fill.Commission;
            Send(ToMsg(account, contract.Msg.ID, position));
            Send(Balance(account));
            CancelLinked(o.Oco, "Its OCO partner filled");
            foreach (var linked in o.Linked.Where(l => l.IsHeld))
            {
                SetState(linked, OrderState.Working, null);
                TryFill(linked);
            }
        }
    }
}
