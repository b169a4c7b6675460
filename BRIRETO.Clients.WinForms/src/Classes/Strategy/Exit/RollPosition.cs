/*
 * An action that reopens a position on another contract. It captures the net volume and account at
 * construction and builds a market draft commented "Roll". When connected, it sends the draft and
 * records the sent order under "roll" in the context. Draft errors are shown in a modeless alert,
 * and then nothing is sent.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.WinForms.Dialogs.Messages;
using LanguageExt;

namespace BRIRETO.Clients.WinForms.Classes.Strategy.Exit
{
    public class RollPosition : StrategyAction
    {
        private readonly IAccountOrBlock _account;
        private readonly IContract _newContract;
        private readonly int _posNetQty;

        public RollPosition(IPositionWrapper position, IContract newContract)
        {
            // The volume is captured here, so later changes to the position do not alter the roll
            // quantity.
            _posNetQty = position.Net.Volume;
            _account = position.Account;
            _newContract = newContract;
        }

        /// <summary>
        /// Has no child actions, and SendInitialOrders sends nothing.
        /// </summary>
        public override IEnumerable<StrategyAction> Actions
        {
            get { return new List<StrategyAction>(); }
        }

        ITalriTia Client
        {
            get { return Global.Global.Client; }
        }

        public override void Execute(IStrategyContext context)
        {
            // When disconnected, no order is sent and nothing is added to the context.
            if (!Client.Connection.Aggregate.IsConnected)
                return;
            CreateDraft().IfSome(draft =>
                                 {
                                     var order = Client.Orders.SendOrder(draft);
                                     context.AddOrder(new StrategyOrder(order, "roll"));
                                 });
        }

        private Option<OrderDraft> CreateDraft()
        {
            var action = new UINewOrderDraft
                         {
                             Contract = _newContract,
                             Side = APITools.GetSide(_posNetQty > 0),
                             Quantity = Math.Abs(_posNetQty),
                             Type = OrderType.Market,
                             Comments = "Roll"
                         };
            Hub.Orders.SetAccount(action, _account);
            // Validation errors are shown one per line through ToLines, and no draft comes back,
            // so Execute sends nothing.
            return action.ToApiEither(Client).ConsumeLeft(errors => MessageDialog.AlertModelessLocalized(OwnerStyle.None, "Roll order could not be created: {0}", errors.ToLines()));
        }

        public override void SendInitialOrders(IStrategyContext context)
        {
        }
    }
}
