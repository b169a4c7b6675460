/*
 * Holds UI order drafts: an abstract base of editable order fields, a subclass for new orders and
 * one for modifying an existing order. Each subclass converts its fields to an API draft through a
 * builder made fresh on every call, so validation and conversion always reflect the current
 * property values. Conversion comes in three forms: an unchecked Build, an Option that is None
 * when the builder's own validation fails, and an Either that also runs the client's draft
 * validation. The modify draft copies the order's values when it is constructed and throws on any
 * attempt to change the account, side, contract, custom compound or comments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.CustomCompounds;
using BRIRETO.Api.Contracts.Legs;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Orders.Drafts.Validation;
using BRIRETO.Api.Orders.ExtendedData;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.CustomCompounds;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Classes.Drafts
{
    /// <summary>
    /// Edits an existing order, identified by the original order's ID; only quantity, pricing,
    /// flags and the extended fields are sent onward.
    /// </summary>
    public class UIModifyOrderDraft : UIOrderDraft
    {
        public IOrder Original { get; }

        /// <summary>A draft holding the order's current values, to be changed and sent as its modification.</summary>
        public UIModifyOrderDraft(ITalriTia client, IOrder order)
        {
            Original = order;
            // Writes go to the base setters because this class's overrides throw.
            base.Side = order.Side;
            base.Contract = order.Contract;
            base.Account = Optional(order.Account);
            base.Comments = order.Comments;
            // The order's allocation block, if any, is turned into a UI template so it can be
            // shown, but GetBuilder does not send it.
            UIAllocationBlock = Optional(order.AllocationBlock).Map(ab => ab.ToUI());
            Quantity = order.Quantity;
            Type = order.Type;
            Price = order.Price;
            Price2 = order.Price2;
            Flags = order.Flags;
            // The execution instruction, trailing stop, iceberg, tick offsets and time window come
            // from the order's current version.
            var version = order.Versions.Current;
            ExecInst = version.ExecInst;
            TrailingStopData = version.TrailingStopData;
            IcebergData = version.IcebergData;
            DeltaTicks = version.DeltaTicks;
            DeltaTicks2 = version.DeltaTicks2;
            Start = version.Start;
            End = version.End;
        }
        public OrderID OriginalOrderID => Original.ID;

        public override Option<IAccount> Account
        {
            get => base.Account;
            // Every setter locked here throws, so callers must check which draft type they hold
            // before assigning.
            set => throw new System.Exception("Account modification not allowed");
        }

        public override OrderSide Side
        {
            get => base.Side;
            set => throw new System.Exception("Side modification not allowed");
        }

        public override IContract Contract
        {
            get => base.Contract;
            set => throw new System.Exception("Contract modification not allowed");
        }
        
        public override Option<UICustomCompoundTemplate> CustomCompound
        {
            get => base.CustomCompound;
            set => throw new System.Exception("Custom Compound modification is not allowed");
        }

        public override string Comments
        {
            get => base.Comments;
            set => throw new System.Exception("Comments modification is not supported");
        }

        /// <summary>
        /// Builds without validating; use ToApi or ToApiEither when errors must be caught first.
        /// </summary>
        public ModifyOrderDraft ToApiUnsafe()
        {
            return GetBuilder().Build();
        }
        
        public Option<ModifyOrderDraft> ToApi()
        {
            var builder = GetBuilder();
            // Only the builder's own checks run here; the client's draft validation is skipped.
            if (builder.Validate().IsEmpty())
            {
                return builder.Build();
            }

            return Option<ModifyOrderDraft>.None;
        }
        
        /// <summary>
        /// Validates in two stages: the builder's errors come back first, and client validation
        /// runs only on a draft that built cleanly. Right is returned only when both stages report
        /// nothing.
        /// </summary>
        public Either<IReadOnlyList<OrderDraftValidationError>,ModifyOrderDraft>  ToApiEither(ITalriTia client)
        {
            var builder = GetBuilder();
            var errors = builder.Validate();
            if (errors.Any())
            {
                return Left(errors);
            }
            var draft = builder.Build();
            var validationErrors =  client.Orders.Drafts.Validate(draft);
            if (validationErrors.Any())
            {
                return Left(validationErrors);
            }
            return draft;
        }

        public override IReadOnlyList<OrderDraftValidationError> Validate()
        {
            return GetBuilder().Validate();
        }

        /// <summary>
        /// Follows the same two stages as ToApiEither but returns just the error list, which is
        /// empty when the draft passes.
        /// </summary>
        public override IReadOnlyList<OrderDraftValidationError> Validate(ITalriTia client
        )
        {
            var builder = GetBuilder();
            var errors = builder.Validate().ToList();
            if (!errors.IsEmpty())
            {
                return errors;
            }
            return client.Orders.Drafts.Validate(builder.Build());;
        }

        /// <summary>
        /// Only the original order ID and the editable fields are passed; account, side, contract
        /// and comments are not part of a modification.
        /// </summary>
        private ModifyOrderDraftBuilder  GetBuilder()
        {
            return new ModifyOrderDraftBuilder(OriginalOrderID, Quantity, Type, Price, Price2, Flags, ExecInst,
                TrailingStopData, IcebergData, DeltaTicks, DeltaTicks2, Start, End, null, null);
        }
    }

    /// <summary>
    /// Draft for a new order; every field, including side, contract, account and comments, can be
    /// set freely.
    /// </summary>
    public class UINewOrderDraft : UIOrderDraft
    {
        public OrderDraft ToApiUnsafe()
        {
            return GetBuilder().Build();
        }

        public Option<OrderDraft> ToApi()
        {
            var builder = GetBuilder();
            if (builder.Validate().IsEmpty())
            {
                return builder.Build();
            }

            return Option<OrderDraft>.None;
        }
        
        public Either<IReadOnlyList<OrderDraftValidationError>,OrderDraft>  ToApiEither(ITalriTia client)
        {
            var builder = GetBuilder();
            var errors = builder.Validate();
            if (errors.Any())
            {
                return Left(errors);
            }
            var draft = builder.Build();
            var validationErrors =  client.Orders.Drafts.Validate(draft);
            if (validationErrors.Any())
            {
                return Left(validationErrors);
            }
            return draft;
        }

        public override IReadOnlyList<OrderDraftValidationError> Validate()
        {
            return GetBuilder().Validate();
        }

        public override IReadOnlyList<OrderDraftValidationError> Validate(ITalriTia client)
        {
            var builder = GetBuilder();
            var errors = builder.Validate().ToList();
            if (!errors.IsEmpty())
            {
                return errors;
            }
            return client.Orders.Drafts.Validate(builder.Build());;
        }

        private OrderDraftBuilder GetBuilder()
        {
            // ValueUnsafe turns None into null, so a missing account, allocation block or custom
            // compound reaches the builder as null.
            return new OrderDraftBuilder(Side, ContractID, Comments,
                AccountID.ValueUnsafe(), AllocationBlock.ValueUnsafe(),
                CustomCompound.Map(cc =>cc.ToApi()).ValueUnsafe(),
                Quantity, Type, Price, Price2, Flags, ExecInst,
                TrailingStopData, IcebergData, DeltaTicks, DeltaTicks2, Start, End, SubmissionType, null, null);
        }
    }

    /// <summary>
    /// Shared mutable order fields. Subclasses can lock the virtual properties, and the base
    /// methods switch on the two concrete subclasses.
    /// </summary>
    public abstract class UIOrderDraft
    {
        public abstract IReadOnlyList<OrderDraftValidationError> Validate();
        public abstract IReadOnlyList<OrderDraftValidationError> Validate(ITalriTia client);

        public virtual OrderSide Side { get; set; }
        public virtual IContract Contract { get; set; }
        /// <summary>
        /// Null when no contract is set.
        /// </summary>
        public ContractID ContractID => Contract?.ID;
        public int Quantity { get; set; }
        public virtual String Comments { get; set; }

        public OrderType Type { get; set; }
        public double? Price { get; set; }
        public double? Price2 { get; set; }

        public OrderFlags Flags { get; set; }

        public virtual Option<IAccount> Account { get; set; }
        public Option<AccountID> AccountID => Account.Map(account => account.ID);

        /// <summary>
        /// Converted to the API template on each read, so it follows later changes to
        /// UIAllocationBlock.
        /// </summary>
        public Option<Api.Allocation.AllocationBlockTemplate> AllocationBlock =>
            UIAllocationBlock.Map(ab => ab.ToApi());

        public Option<UIAllocationBlockTemplate> UIAllocationBlock { get; set; }
        public virtual Option<UICustomCompoundTemplate> CustomCompound { get; set; }
        public ExecInst ExecInst { get; set; }
        public TrailingStopData TrailingStopData { get; set; }
        public IcebergData IcebergData { get; set; }
        public int? DeltaTicks { get; set; }
        public int? DeltaTicks2 { get; set; }
        public DateTime? Start { get; set; }
        public DateTime? End { get; set; }
        public SubmissionType SubmissionType { get; set; }

        public void SetIcebergData(int volume)
        {
            IcebergData = new IcebergData(volume);
        }

        public void SetTSData(double reference, double delta)
        {
            TrailingStopData = new TrailingStopData(reference, delta);
        }

        /// <summary>
        /// Clears only trailing stop and iceberg data; tick offsets and the start and end times
        /// stay as they are.
        /// </summary>
        public void ClearExtData()
        {
            TrailingStopData = null;
            IcebergData = null;
        }

        /// <summary>
        /// The number of prices an order needs depends only on the order type.
        /// </summary>
        public int GetPriceCount()
        {
            return Type.GetPriceCount();
        }
        
        /// <summary>
        /// Uses only local validation, without the client's checks.
        /// </summary>
        public bool CanCreateApi()
        {
            return Validate().IsEmpty();
        }

        /// <summary>
        /// Dispatches to the concrete subclass; any other subclass gets InvalidOperationException.
        /// </summary>
        public BaseOrderDraft ToApiUnsafe()
        {
            switch (this)
            {
                case UIModifyOrderDraft modify: return modify.ToApiUnsafe();
                case UINewOrderDraft newOrder:  return newOrder.ToApiUnsafe();
                default:                        throw new System.InvalidOperationException();
            }
        }

        public Option<BaseOrderDraft> ToApi()
        {
            switch (this)
            {
                // The typed result is widened to BaseOrderDraft so both branches return the same
                // Option type.
                case UIModifyOrderDraft modify: return modify.ToApi().Map(d => (BaseOrderDraft)d);
                case UINewOrderDraft newOrder:  return newOrder.ToApi().Map(d => (BaseOrderDraft)d);
                default:                        throw new System.InvalidOperationException();
            }
        }
    }
}
