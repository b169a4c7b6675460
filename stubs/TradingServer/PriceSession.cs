// Part of the plain stand-in for the trading server, which can't be had here (see Program.cs): the price link.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using BRIRETO.Api.Msgs.Price;
using BRIRETO.Api.Msgs.Price.Received.Connection;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Msgs.Price.Sent.Connection;
using BRIRETO.Api.Msgs.Price.Sent.Subscriptions;
using BRIRETO.Api.Msgs.Subscriptions;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.Domain.Common;
using BRIRETO.Domain.Options.Greeks;
using BRIRETO.Net;
using BRIRETO.ProtoSharp.Serialization;

namespace TradingServer
{
    /// <summary>
    /// OpenSession -> AuthChallenge; AuthResponse carries the logon request serialized and RSA-encrypted in chunks (the link stays
    /// in clear) -> LoginResponse or Disconnect; then subscriptions: quotes and DOM by contract, ticks, bars and the day's volume at price (histogram) by subscription,
    /// the history first, then each step of the walk while the subscription is live; an option's implied volatility with each step;
    /// the heat map's volatilities (VolatilityRequestMsg) of the futures and the contracts asked for, with each step of their walks.
    /// </summary>
    internal sealed class PriceSession : Session<IPriceResponseMsg, IPriceRequestMsg>
    {
        private static readonly Dictionary<int, Type> Types = GetDeserializationTypeMap.Get<IPriceRequestMsg>(new[] { typeof(PriceLogonRequest) });

        private sealed class Subscription
        {
            public SubscribeMsg Msg;
            public Walk Walk;
            public BarBuilder Bars;
        }

        private readonly Dictionary<int, Subscription> _subscriptions = new Dictionary<int, Subscription>();
        private static readonly OptionModel Black = new BlackScholes(true);
        private Dictionary<int, bool> _volatilities; // the heat map's contracts (true: a default one), while subscribed

        public PriceSession(Server server, Socket socket) : base(server, socket, Types)
        {
        }

        protected override void Handle(IPriceRequestMsg msg)
        {
            switch (msg)
            {
                case OpenSessionMsg _:
                    NewChallenge(out var m, out var e, out var timestamp, out var token);
                    Send(new PriceAuthChallengeMsg { ServerVersion = "WelveNia Price Server v4.1.0.0", PublicKeyM = m, PublicKeyE = e, Timestamp = timestamp, Token = token });
                    return;
                case AuthResponseMsg a:
                    var bytes = Tools.RSAChunkDecrypt(Server.Rsa, a.EncryptedChunks ?? new List<byte[]>());
                    var r = DeserializeMsg.DeserializeTopMsg<IPriceRequestMsg>(id => Types[id], new MessageReader(true, bytes.Length, bytes)) as PriceLogonRequest;
                    Trader = LogOn(r?.UserName, r?.Password, r?.Timestamp ?? default(DateTime), r?.Token ?? 0, out var reason);
                    if (Trader == null)
                    {
                        Server.Log($"Price login of {r?.UserName} refused: {reason}");
                        Send(new DisconnectMsg { Reason = reason });
                        Close("login refused");
                        return;
                    }

                    Send(new PriceLoginResponseMsg { Self = Trader.Self, PasswordExpirationDate = DateTime.MinValue });
                    Server.Log($"Price login of {r.UserName}");
                    return;
                case PingReplyMsg _:
                    return;
            }

            if (Trader == null)
            {
                Close("not logged in");
                return;
            }

            switch (msg)
            {
                case BulkRequestMsg b:
                    foreach (var item in b.Messages ?? new List<IPriceRequestMsg>()) Handle(item);
                    break;
                case SubscribeMsg s:
                    Subscribe(s);
                    break;
                case UnsubscribeMsg u:
                    _subscriptions.Remove(u.SubscriptionID);
                    break;
                case UnsubscribeAllMsg _:
                    _subscriptions.Clear();
                    break;
                case VolatilityRequestMsg v:
                    var asked = v.ContractIDs ?? new List<int>();
                    _volatilities = v.IsSubscribe
                        ? Server.Catalog.Contracts.Values.Where(c => c.Parent == null && c.Base.ContractKind == ContractKind.Future || asked.Contains(c.Msg.ID))
                            .ToDictionary(c => c.Msg.ID, c => !asked.Contains(c.Msg.ID))
                        : null;
                    Send(new VolatilityResponseMsg
                    {
                        IsSubscribed = v.IsSubscribe, IsFullUpdate = true,
                        ContractsVolatility = _volatilities?.Select(c => Server.Walk(Server.Catalog.Contracts[c.Key]).Volatility(c.Value)).ToList() ?? new List<ContractVolatilityMsg>()
                    });
                    break;
                default:
                    Server.Log($"{msg.GetType().Name} from {Trader.Self.Name} is not served by the stand-in");
                    break;
            }
        }

        private void Subscribe(SubscribeMsg s)
        {
            if (s.Subscribe != SubscribeType.Subscribe && s.Subscribe != SubscribeType.Load) return;
            if (!Server.Catalog.Contracts.TryGetValue(s.ContractID, out var contract))
            {
                Send(new ErrorMsg { Message = $"Unknown contract {s.ContractID}", UserID = Trader.Self.ID });
                return;
            }

            var sub = new Subscription { Msg = s, Walk = Server.Walk(contract) };
            switch (s.Type)
            {
                case SubscriptionType.Price:
                    Send(sub.Walk.Quote());
                    break;
                case SubscriptionType.DOM:
                    Send(sub.Walk.Dom(s.SubscriptionID));
                    break;
                case SubscriptionType.Histogram:
                    Send(sub.Walk.Histogram(s.SubscriptionID));
                    break;
                case SubscriptionType.ImpliedVolatility when contract.Parent != null:
                    Send(ImpliedVolatility(sub.Walk));
                    break;
                case SubscriptionType.Tick:
                    Send(new TicksMsg { SubscriptionID = s.SubscriptionID, IsHistorical = true, Ticks = sub.Walk.TicksIn(s.StartDate, s.EndDate, s.Amount) });
                    Send(new TicksMsg { SubscriptionID = s.SubscriptionID, IsHistorical = true, Ticks = new List<TickMsg>() }); // an empty packet ends the history
                    break;
                default:
                    sub.Bars = BarBuilder.For(s.Type, s.Interval);
                    if (sub.Bars == null)
                    {
                        Send(new ErrorMsg { Message = $"{s.Type} subscriptions are not served by the stand-in", UserID = Trader.Self.ID });
                        return;
                    }

                    Send(new BarsMsg { SubscriptionID = s.SubscriptionID, Bars = sub.Bars.Build(sub.Walk.Ticks, s.StartDate, s.EndDate, s.Amount) });
                    Send(new BarsMsg { SubscriptionID = s.SubscriptionID, Bars = new List<BarMsg>() }); // an empty packet ends the history
                    break;
            }

            if (s.Subscribe == SubscribeType.Subscribe) _subscriptions[s.SubscriptionID] = sub;
        }

        /// <summary>
        /// An option's implied volatility: the volatility at which Black's model (options on futures) prices the option at its walk's
        /// last price, its underlying at that one's walk; none (cleared) where no volatility gives that price.
        /// </summary>
        private ImpliedVolatilityMsg ImpliedVolatility(Walk option)
        {
            var data = new OptionData
            {
                Strike = option.Contract.Msg.Strike, IsPut = option.Contract.Msg.IsPut, ExpirationUtc = option.Contract.Msg.ExpirationTime,
                UnderlyingPrice = Server.Walk(option.Contract.Parent).Last
            };
            Black.CalculateMarketImpliedVolatility(data, option.Last, 0, 0);
            var valid = !double.IsNaN(data.Volatility);
            return new ImpliedVolatilityMsg
            {
                ContractID = option.Contract.Msg.ID, Model = ImpliedVolatilityModel.BlackScholesFutures, Market = valid ? data.Volatility : (double?)null,
                MarketTimestamp = option.Ticks[option.Ticks.Count - 1].TimestampUtc, Cleared = valid ? ImpliedVolatilityFields.None : ImpliedVolatilityFields.Market
            };
        }

        public void OnTick(Walk walk, TickMsg tick)
        {
            if (_volatilities != null && _volatilities.TryGetValue(walk.Contract.Msg.ID, out var isDefault))
                Send(new VolatilityResponseMsg { IsSubscribed = true, ContractsVolatility = new List<ContractVolatilityMsg> { walk.Volatility(isDefault) } });
            foreach (var sub in _subscriptions.Values)
            {
                if (sub.Walk != walk) continue;
                var id = sub.Msg.SubscriptionID;
                switch (sub.Msg.Type)
                {
                    case SubscriptionType.Price:
                        Send(walk.Quote());
                        break;
                    case SubscriptionType.DOM:
                        Send(walk.Dom(id));
                        break;
                    case SubscriptionType.Histogram:
                        Send(walk.Histogram(id, tick));
                        break;
                    case SubscriptionType.ImpliedVolatility:
                        Send(ImpliedVolatility(walk));
                        break;
                    case SubscriptionType.Tick:
                        Send(new TicksMsg { SubscriptionID = id, Ticks = new List<TickMsg> { tick } });
                        break;
                    default:
                        sub.Bars.Add(tick);
                        Send(new BarsMsg { SubscriptionID = id, Bars = new List<BarMsg> { sub.Bars.Current } });
                        break;
                }
            }
        }
    }
}
