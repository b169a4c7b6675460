/*
 * Central entry point for order actions in the WinForms client, built around one IGFAdminClient.
 * Sending a draft runs in a fixed order: connection check, validation (local draft rules first,
 * then the API draft validator), an optional confirmation dialog gated by global alert flags, a
 * veto through the OrderSending event, and finally conversion to an API draft and a call on
 * _client.Orders. Every failed step stops the flow and returns null or None. Exit and reverse
 * build market drafts from a position. The SetAccount overloads resolve an account or allocation
 * block for a draft from its asset class. SelectedOrder is shared state that ModifyOrder only
 * publishes.
 */
using System;
using System.Linq;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Connection;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Orders.Drafts.Validation;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.WinForms.Classes;
using BRIRETO.Api.Orders.ExtendedData;
using BRIRETO.Api.Internal;
using BRIRETO.Clients.WinForms.Dialogs;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Api.Internal.Orders;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Clients.WinForms.Classes.CustomCompounds;
using System.Collections.Generic;
using static BRIRETO.WinForms.Dialogs.Messages.MessageDialog;
using static BRIRETO.WinForms.Classes.Resources;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Classes
{
    public class OrdersHub
    {
        /// <summary>
        /// Every connection check, order call and API-side draft validation in this class goes
        /// through this client.
        /// </summary>
        private readonly IGFAdminClient _client;

        public OrdersHub(IGFAdminClient client)
        {
            _client = client;
        }

        /// <summary>
        /// ModifyOrder only stores the order here; acting on it is left to whatever observes this
        /// property.
        /// </summary>
        public TrackedProperty<IOrder> SelectedOrder { get; } = new TrackedProperty<IOrder>();
        public void ModifyOrder(IOrder order)
        {
            SelectedOrder.Value = order;
        }

        /// <summary>
        /// A read-only order gets an alert and never reaches the confirmation. If the connection is
        /// down after the user confirms, nothing is sent and no message is shown.
        /// </summary>
        public void CancelOrder(IOrder order)
        {
            if (order.IsReadOnly)
            {
                MessageDialog.AlertLocalized(OwnerStyle.None, "Order #{0} cannot be cancelled", order.ID);
                return;
            }

            // The CancelOrder alert flag is passed by ref, so the dialog can change the stored
            // setting.
            if (!MessageDialog.Confirm(OwnerStyle.None, ref Global.Global.GlobalConfig.Alerts.CancelOrder,
                Localize("Are you sure you want to cancel order #{0}?", order.Versions.Current.ID), Localize("Warning!"), true))
                return;

            //cancel working order    
            if (_client.Connection.Aggregate.IsConnected)
            {
                BRIRETO.Api.Utils.Location location = null;
                _client.Orders.CancelOrder(order.ID, location, null);
            }
        }

        public IOrder SendOrder(UIOrderDraft orderDraft, bool requiresConfirmation)
        {
            return SendOrder(orderDraft, requiresConfirmation, false);
        }

        /// <summary>
        /// Returns null at every failed step. isBogus only routes new-order drafts to
        /// SendExternalOrder; modify drafts ignore it. A draft that is neither new nor modify and
        /// passes local checks makes Validate throw before any dialog appears.
        /// </summary>
        public IOrder SendOrder(UIOrderDraft orderDraft, bool requiresConfirmation, bool isBogus)
        {
            if (!_client.Connection.Aggregate.IsConnected)
            {
                return null;
            }

            if (!ValidateLoud(orderDraft))
            {
                return null;
            }

            // This picks which alert flag controls the confirmation: ConfirmationOrder for new
            // drafts, ConfirmationModify for modifications.
            var newPosition = orderDraft is UINewOrderDraft;

            if (requiresConfirmation)
            {
                if (newPosition)
                {
                    if (!OrderConfirmationDialog.Confirm(ref Global.Global.GlobalConfig.Alerts.ConfirmationOrder, null, orderDraft))
                    {
                        return null;
                    }
                }
                else if (!OrderConfirmationDialog.Confirm(ref Global.Global.GlobalConfig.Alerts.ConfirmationModify, null, orderDraft))
                {
                    return null;
                }
            }

            // The veto runs after the user has confirmed, and rejections are always shown because
            // isSilent is false here.
            if (!RaiseOrderSending(orderDraft, false))
            {
                return null;
            }

            if (newPosition)
            {
                var newOrderDraft = orderDraft as UINewOrderDraft;

                if (newOrderDraft != null)
                {
                    if (!isBogus)
                    {
                        return _client.Orders.SendOrder(newOrderDraft.ToApiUnsafe());
                    }
                    return _client.Orders.SendExternalOrder(newOrderDraft.ToApiUnsafe());
                }
            }

            var modifyOrderDraft = orderDraft as UIModifyOrderDraft;

            if (modifyOrderDraft != null)
            {
                return _client.Orders.ModifyOrder(modifyOrderDraft.ToApiUnsafe());
            }

            return null;
        }

        /// <summary>
        /// Unlike SendOrder, the OrderSending veto runs first and only for the main draft, and
        /// validation follows. linked must hold at least one draft. Only the first two are sent, so
        /// further drafts are validated but not sent. A missing second draft becomes null through
        /// ValueUnsafe. A null groupingMethod means TriggerImmediately.
        /// </summary>
        public Option<IReadOnlyList<IOrder>> SendLinkedOrders(UINewOrderDraft main, OSOGroupingMethod? groupingMethod, IReadOnlyList<UINewOrderDraft> linked)
        {
            if (!RaiseOrderSending(main, false))
            {
                return null;
            }

            if (!ValidateLoud(main) || !ValidateLoud(linked))
            {
                return null;
            }

            var result = _client.Orders.SendOSOOrders(main.ToApiUnsafe(),linked[0].ToApiUnsafe(),
                linked.OptionElementAt(1).Map(l => l.ToApiUnsafe()).ValueUnsafe(), groupingMethod ?? OSOGroupingMethod.TriggerImmediately);

            // Optional turns a null result from the API into None.
            return Optional(result);
        }

        /// <summary>     
        /// Sends all the linked orders at once. The first order is considered as the main one, the remaining ones as the orders that are linked to it.     
        /// </summary>   
        public Option<IReadOnlyList<IOrder>> SendLinkedOrders(UINewOrderDraft main, params UINewOrderDraft[] linked)
        {
            // The params array passes no grouping method, so TriggerImmediately applies.
            return SendLinkedOrders(main, null, linked);
        }

        /// <summary>     
        /// Send 2 order drafts in a OCO order  
        /// </summary>  
        public Option<IReadOnlyList<IOrder>> SendOCOOrders(bool isSilent, IReadOnlyList<UINewOrderDraft> orderDrafts)
        {
            if (!Validate(isSilent, orderDrafts))
            {
                return null;
            }

            if (orderDrafts.Any(orderDraft => !RaiseOrderSending(orderDraft, isSilent)))
            {
                return null;
            }

            var result = _client.Orders.SendOCOOrders(orderDrafts[0].ToApiUnsafe(),
                orderDrafts[1].ToApiUnsafe());

            return Optional(result);
        }

        /// <summary>
        /// The delta is in ticks and is inclusive of the update (-1 tickSize)
        /// </summary>
        public void SetTrailingStopData(UIOrderDraft draft, double delta)
        {
            // This overload takes its price from the draft's contract through the overloads below.
            SetTrailingStopData(draft, draft.Contract, delta);
        }

        /// <summary>
        /// The delta is in ticks and is inclusive of the update (-1 tickSize)
        /// </summary>
        public void SetTrailingStopData(UIOrderDraft draft, double price, double delta)
        {
            SetTrailingStopData(draft, draft.Contract, price, delta);
        }

        /// <summary>
        /// The delta is in ticks and is inclusive of the update (-1 tickSize)
        /// </summary>
        public void SetTrailingStopData(UIOrderDraft draft, IContract contract, double delta)
        {
            // Falls back to 0 when the contract or its current price is missing.
            double price = contract?.CurrentPrice?.LastPrice ?? 0;

            SetTrailingStopData(draft, contract, price, delta);
        }

        /// <summary>
        /// The delta is in ticks and is inclusive of the update (-1 tickSize)
        /// </summary>
        public void SetTrailingStopData(UIOrderDraft draft, IContract contract, double price, double delta)
        {
            // The contract's tick size is subtracted and the result is clamped at zero. For
            // example, a delta of 5.0 with a tick of 0.25 gives 4.75, and a delta of 0.1 with the
            // same tick gives 0. A null contract leaves the delta unchanged.
            delta -= contract?.TickSize ?? 0.0;

            draft.TrailingStopData = new TrailingStopData(price, Math.Max(0.0, delta));
        }

        /// <summary>
        /// Validation with alerts always runs first. The dialog is skipped, returning true, when
        /// the ConfirmationOrder flag is off or no drafts were passed; an empty array also passes
        /// validation.
        /// </summary>
        public bool ConfirmOrders(string type, params UIOrderDraft[] drafts)
        {
            if (!ValidateLoud(drafts))
            {
                return false;
            }
            
            if(!Global.Global.GlobalConfig.Alerts.ConfirmationOrder || drafts.Length == 0)
            {
                return true;
            }

            return OrderConfirmationDialog.Confirm(ref Global.Global.GlobalConfig.Alerts.ConfirmationOrder, type, drafts);       
        }

        public IOrder SendOrder(UIOrderDraft orderDraft)
        {
            return SendOrder(orderDraft, true);
        }     

        /// <summary>
        /// The bulk dialog appears only for more than one position, and then each exit is sent
        /// without its own confirmation. A single position is confirmed through SendOrder instead.
        /// All stops at the first exit that returns null, so later positions stay open and the
        /// result is false. An empty list returns true and sends nothing.
        /// </summary>
        public bool ExitPositions(List<IPositionWrapper> positions)
        {
            return (positions.Count <= 1 ||
                    MessageDialog.Confirm(OwnerStyle.None, ref Global.Global.GlobalConfig.Alerts.ConfirmationOrder, Localize("Exit {0} positions?     ", positions.Count), Localize("Confirmation"), true))
                   && positions.All(position => ExitPosition(position, positions.Count == 1) != null);
        }

        public IOrder ExitPosition(IPositionWrapper position, bool confirm)
        {
            return ExitPosition(position, confirm, "Exit");
        }

        public IOrder ExitPosition(IPositionWrapper position, bool confirm, string comments)
        {
            // GetSide gets true for a flat or short position. Quantity is the absolute net volume,
            // so net -3 gives 3.
            var orderDraft = new UINewOrderDraft
            {
                Side = APITools.GetSide(position.Net.Volume <= 0),
                Contract = position.PositionContract,
                Quantity = Math.Abs(position.Net.Volume),
                Type = OrderType.Market,
                Comments = comments
            };

            SetAccount(orderDraft, position.Account);
            
            // A position without a contract is not sent, and the method returns null.
            if (orderDraft.Contract != null && CanExit(position))
            {
                return SendOrder(orderDraft, confirm);
            }
            return null;
        }

        /// <summary>
        /// Accepts every position. ExitPosition still checks the contract on its own.
        /// </summary>
        public bool CanExit(IPositionWrapper p)
        {
            return true;
        }

        public IOrder ReversePosition(IPositionWrapper position, bool confirm, string comments)
        {
            // Uses the same side as ExitPosition but double the quantity. With net 4, the order is
            // for 8: the first 4 offset the position as an exit would, and the remaining 4 open
            // one in the other direction. Unlike ExitPosition, there is no contract check before
            // sending.
            var orderDraft = new UINewOrderDraft
            {
                Side = APITools.GetSide(position.Net.Volume <= 0),
                Contract = position.PositionContract,
                Quantity = 2 * Math.Abs(position.Net.Volume),
                Type = OrderType.Market,
                Comments = comments
            };

            SetAccount(orderDraft, position.Account);

            return SendOrder(orderDraft, confirm);
        }

        #region Setting of account on UIOrderDraft

        public void SetAccount(UIOrderDraft orderDraft, IAllocationBlock allocationBlock)
        {
            SetAccount(orderDraft, new AccountOrBlock(allocationBlock));
        }

        public void SetAccount(UIOrderDraft orderDraft, IAccountOrBlock accountOrBlock)
        {
            SetAccount(orderDraft, MultiAssetAccountOrBlock.Get(accountOrBlock));
        }

        /// <summary>
        /// Uses the multi-asset account or block currently selected in Hub.Accounts.
        /// </summary>
        public void SetAccount(UIOrderDraft orderDraft)
        {
            SetAccount(orderDraft, Hub.Accounts.SelectedMultiAssetAob.Value);
        }      
       
        public void SetAccount(UIOrderDraft orderDraft, IMultiAssetAccountOrBlock multiAccountOrBlock)
        {
            // The asset class comes from the first leg's contract of a custom compound when there
            // is one, otherwise from the draft's own contract. With neither, AssetClasses.All is
            // used.
            var assetClass = orderDraft.CustomCompound.Bind(cc => 
                cc.Legs.HeadOrNone()).Map(leg => leg.Contract).OrElse(() =>
                Optional(orderDraft.Contract)).Map(c => c.GetAssetClass());

            SetAccount(orderDraft, multiAccountOrBlock, assetClass.IfNone(AssetClasses.All));
        }

        public void SetAccount(UIOrderDraft orderDraft, IMultiAssetAccountOrBlock multiAccountOrBlock, AssetClasses assetClass)
        {
            // If the multi-asset selection is null or has no entry for the asset class, the draft
            // keeps its current account and block. Otherwise exactly one of Account and
            // UIAllocationBlock is set and the other is cleared.
            Optional(multiAccountOrBlock)
                .Bind(maAob => maAob.GetAob(assetClass)).IfSome(accountOrBlock =>
                {
                    if (accountOrBlock.Account != null)
                    {
                        orderDraft.Account = Optional(accountOrBlock.Account);
                        orderDraft.UIAllocationBlock = None;
                    }
                    else
                    {
                        orderDraft.Account = None;
                        orderDraft.UIAllocationBlock = accountOrBlock.AllocationBlock.ToUI();
                    }
                });
        }

        #region Validation 

        private bool Validate(bool silent, IReadOnlyList<UIOrderDraft> drafts) =>
            drafts.All(draft => Validate(silent, draft));

        private bool ValidateLoud(IReadOnlyList<UIOrderDraft> drafts) => drafts.All(ValidateLoud);
        private bool ValidateLoud(UIOrderDraft draft) => Validate(false, draft);

        /// <summary>
        /// Errors are listed in one localized alert, one per line, unless silent.
        /// </summary>
        private bool Validate(bool silent, UIOrderDraft draft)
        {
            IReadOnlyList<OrderDraftValidationError> validationErrors = Validate(draft);

            if (!validationErrors.Any())
            {
                return true;
            }

            if (!silent)
            {
                MessageDialog.AlertLocalized(OwnerStyle.None, "Please check order parts: {0}",
                    validationErrors.ToLines());
            }

            return false;
        }

        /// <summary>
        /// Local draft rules run first. Any local error is returned without calling the API
        /// validator. Only drafts that pass locally are converted with ToApiUnsafe and checked by
        /// the API.
        /// </summary>
        private IReadOnlyList<OrderDraftValidationError> Validate(UIOrderDraft draft)
        {
            var validationErrors = draft.Validate().ToList();

            if (validationErrors.Any())
            {
                return validationErrors;
            }

            var modifyDraft = draft as UIModifyOrderDraft;
            if (modifyDraft != null)
            {
                return _client.Orders.Drafts.Validate(modifyDraft.ToApiUnsafe());
            }

            var newDraft = draft as UINewOrderDraft;
            if (newDraft != null)
            {
                return _client.Orders.Drafts.Validate(newDraft.ToApiUnsafe());
            }

            // Reached only by draft types other than new and modify that have passed the local
            // checks.
            throw new InvalidOperationException();
        }

        #endregion

        #endregion

        /// <summary>
        /// With no subscribers, every draft is allowed. All handlers share one args object, and
        /// Reject is read only after every handler has run, so the last value written decides. The
        /// Reason is shown unless silent.
        /// </summary>
        private bool RaiseOrderSending(UIOrderDraft orderDraft, bool isSilent)
        {
            if (OrderSending == null)
            {
                return true;
            }

            var args = new OrderProcessingEventArg();
            
            // ReSharper disable once PossibleNullReferenceException
            OrderSending(orderDraft, args);

            if (!args.Reject)
            {
                return true;
            }

            if (!isSilent)
            {
                MessageDialog.AlertLocalized(OwnerStyle.None, "Order rejected on client side: {0}", args.Reason);
            }

            return false;
        }        

        /// <summary>
        /// Subscribers can veto any draft before it is sent by setting Reject on the args.
        /// </summary>
        public event OrderSendingEvent OrderSending;
    }
}
