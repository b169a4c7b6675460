// Part of the plain stand-in for the trading server, which can't be had here (see Program.cs): the order link.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using BRIRETO.Api.Msgs.Contracts.Continuous;
using BRIRETO.Api.Msgs.Order;
using BRIRETO.Api.Msgs.Order.Received.Connection;
using BRIRETO.Api.Msgs.Order.Received.Contracts;
using BRIRETO.Api.Msgs.Order.Sent.Connection;
using BRIRETO.Api.Msgs.Order.Sent.Contracts;
using BRIRETO.Api.Msgs.Order.Sent.Orders;
using BRIRETO.Domain.Common.Encryption;
using BRIRETO.Net;

namespace TradingServer
{
    /// <summary>
    /// OpenSession -> AuthChallenge (RSA public key, timestamp, token); AuthResponse (the RSA-encrypted symmetric key and IV: every frame
    /// after it is encrypted) -> logon request -> LoginResponse, or Disconnect with the reason; then contract lookup, load and
    /// calendars, and the user's orders.
    /// </summary>
    internal sealed class OrderSession : Session<IOrderResponseMsg, IOrderRequestMsg>
    {
        private static readonly Dictionary<int, Type> Types = GetDeserializationTypeMap.Get<IOrderRequestMsg>(new[] { typeof(OrderLogonRequest) });

        public OrderSession(Server server, Socket socket) : base(server, socket, Types)
        {
        }

        protected override void Handle(IOrderRequestMsg msg)
        {
            var catalog = Server.Catalog;
            switch (msg)
            {
                case OpenSessionMsg _:
                    NewChallenge(out var m, out var e, out var timestamp, out var token);
                    Send(new OrderAuthChallengeMsg { ServerVersion = "WelveNia Order Server v4.1.0.0", PublicKeyM = m, PublicKeyE = e, Timestamp = timestamp, Token = token });
                    return;
                case AuthResponseMsg a:
                    var alg = ((AlgorithmType)Enum.Parse(typeof(AlgorithmType), a.AlgorithmType.ToString())).ToProvider();
                    alg.Key = Server.Rsa.Decrypt(a.EncryptedKey, false);
                    alg.IV = a.IV;
                    Link.SetCryptoProvider(alg);
                    return;
                case OrderLogonRequest r:
                    var trader = LogOn(r.UserName, r.Password, r.Timestamp, r.Token, out var reason);
                    if (trader == null)
                    {
                        Server.Log($"Order login of {r.UserName} refused: {reason}");
                        Send(new DisconnectMsg { Reason = reason });
                        Close("login refused");
                        return;
                    }

                    Trader = trader;
                    trader.Session?.Close("logged in again");
                    trader.Session = this;
                    trader.Login = new BRIRETO.Api.Msgs.Connection.LoggedInUserSessionMsg { ApplicationName = r.ClientVersion, LoginTime = DateTime.UtcNow, Host = r.MachineId, AppID = r.AppID };
                    Send(trader.LoginResponse());
                    Server.Log($"Order login of {r.UserName}");
                    return;
                case PingReplyMsg _:
                    return;
                case ExceptionMsg x:
                    Server.Log($"Client reports: {x.Message} {x.Exception}");
                    return;
            }

            if (Trader == null)
            {
                Close("not logged in");
                return;
            }

            switch (msg)
            {
                case SymbolLookupRequestMsg r:
                    var found = catalog.Lookup(r);
                    var contracts = Catalog.WithParents(r.MaxRecords > 0 ? found.Take(r.MaxRecords) : found);
                    Send(new SymbolLookupResponseMsg
                    {
                        OriginalRequestID = r.RequestID, Contracts = contracts,
                        BaseContracts = contracts.Select(c => catalog.Bases[c.BaseContractID]).Distinct().ToList()
                    });
                    break;
                case ContractLoadRequestMsg r:
                    var loaded = catalog.Load(r.Expression).Skip(r.SkipCount);
                    Send(new ContractLoadResponseMsg { OriginalRequestID = r.RequestID, Contracts = Catalog.WithParents(r.ResultCount > 0 ? loaded.Take(r.ResultCount) : loaded) });
                    break;
                case ProductCalendarInfoRequest r:
                    Send(new ProductCalendarInfoMsg
                    {
                        BaseContractID = r.BaseContractID,
                        ProductCalendar = catalog.Contracts.Values.Where(c => c.Base.ID == r.BaseContractID && c.Parent == null).OrderBy(c => c.Msg.ExpirationMonth)
                            .Select(c => new ContractMonthMsg { ContractID = c.Msg.ID, BaseSymbol = c.Base.Symbol, ExpirationDate = c.Msg.ExpirationDate, ExpirationMonth = c.Msg.ExpirationMonth })
                            .ToList()
                    });
                    break;
                case CreateSingleOrderMsg c when c.Single.Order.CustomCompound != null:
                    Trader.SubmitCustomCompound(c);
                    break;
                case CreateSingleOrderMsg c:
                    Trader.Submit(c.Single, block: c.AllocBlock);
                    break;
                case CreateOsoOrderMsg c:
                    Trader.SubmitOso(c);
                    break;
                case CreateOcoOrderMsg c:
                    Trader.SubmitOco(c);
                    break;
                case ModifyOrderMsg c:
                    Trader.Modify(c);
                    break;
                case BRIRETO.Api.Msgs.Order.Sent.Allocation.AllocationBlocksMsg b:
                    Trader.Blocks = b.AllocationBlocks ?? Trader.Blocks;
                    Send(new BRIRETO.Api.Msgs.Order.Received.Accounts.AllocationBlockDescsMsg { AllocationBlocks = Trader.Blocks });
                    Server.Log($"Allocation blocks of {Trader.Self.Name}: {string.Join(", ", Trader.Blocks.Select(x => x.Name))}");
                    break;
                case BRIRETO.Api.Msgs.Order.Sent.Allocation.PostAllocationRequest r:
                    Trader.PostAllocate(r);
                    break;
                case CancelOrderMsg c:
                    Trader.Cancel(c);
                    break;
                case BRIRETO.Api.Msgs.Order.Sent.Messages.SendChatMsg c:
                    Trader.Chat(c);
                    break;
                case BRIRETO.Api.Msgs.Order.Sent.Messages.SendNotificationMsg n:
                    Trader.Notify(n);
                    break;
                case BRIRETO.Api.Msgs.Order.Sent.Risk.MarginCalculatorMsg m:
                    Send(Margins.Calculate(Server, m));
                    break;
                default:
                    Server.Log($"{msg.GetType().Name} from {Trader.Self.Name} is not served by the stand-in");
                    break;
            }
        }
    }
}
