/*
 * Mutable, fluent builder for OrderDraft, holding one private field per constructor argument. Each
 * With method, plus AsManual and AsAutomatic, overwrites a single field and returns the same
 * builder, so calls chain and the last write wins. Build passes every field to the OrderDraft
 * constructor, which throws on the first invalid field. Validate instead returns the full list of
 * invalid fields and never constructs a draft. The same builder can produce several drafts, with
 * fields adjusted between Build calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Contracts.CustomCompounds;
using BRIRETO.Api.Orders.Drafts.Validation;
using BRIRETO.Api.Orders.Drafts.Validation.InvalidFields;
using BRIRETO.Api.Orders.ExtendedData;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;


namespace BRIRETO.Api.Orders.Drafts
{
    public sealed class OrderDraftBuilder
    {
        private OrderSide _side;
        private ContractID _contractID;
        private string _comments;
        private AccountID _accountID;
        private AllocationBlockTemplate _allocationBlockTemplate;
        private CustomCompoundTemplate _customCompoundTemplate;
        /// <summary>
        /// Starts at one unit. Every other field starts at its type's default, so side, order type
        /// and submission type hold their zero enum value until set.
        /// </summary>
        private int _quantity = 1;
        private OrderType _type;
        private double? _price;
        private double? _price2;
        private OrderFlags _flags;
        private ExecInst _execInst;
        private TrailingStopData _trailingStopData;
        private IcebergData _icebergData;
        private int? _deltaTicks;
        private int? _deltaTicks2;
        private DateTime? _start;
        private DateTime? _end;
        private SubmissionType _submissionType;
        private Location _senderLocation;
        private Tag50 _tag50;

        
        /// <summary>
        /// Leaves all fields at their defaults, so contract and account IDs stay null until set.
        /// </summary>
        public OrderDraftBuilder()
        {
        }


        /// <summary>
        /// Takes every field at once, in the same order as the OrderDraft constructor; With calls
        /// can still refine them before Build.
        /// </summary>
        public OrderDraftBuilder(
            OrderSide side,
            ContractID contractID,
            string comments,
            AccountID accountID,
            AllocationBlockTemplate allocationBlockTemplate,
            CustomCompoundTemplate customCompoundTemplate,
            int quantity,
            OrderType type,
            double? price,
            double? price2,
            OrderFlags flags,
            ExecInst execInst,
            TrailingStopData trailingStopData,
            IcebergData icebergData,
            int? deltaTicks,
            int? deltaTicks2,
            DateTime? start,
            DateTime? end,
            SubmissionType submissionType,
            Location senderLocation,
            Tag50 tag50)
        {
            _side = side;
            _contractID = contractID;
            _comments = comments;
            _accountID = accountID;
            _allocationBlockTemplate = allocationBlockTemplate;
            _customCompoundTemplate = customCompoundTemplate;
            _quantity = quantity;
            _type = type;
            _price = price;
            _price2 = price2;
            _flags = flags;
            _execInst = execInst;
            _trailingStopData = trailingStopData;
            _icebergData = icebergData;
            _deltaTicks = deltaTicks;
            _deltaTicks2 = deltaTicks2;
            _start = start;
            _end = end;
            _submissionType = submissionType;
            _senderLocation = senderLocation;
            _tag50 = tag50;
        }


        /// <exception cref="OrderDraftValidationException">
        ///     OrderDraft failed validation due to one or more InvalidFields.
        /// </exception>
        public OrderDraft Build()
        {
            // Each call constructs a separate immutable draft from the current fields. Validation
            // failures surface as an exception thrown from the OrderDraft constructor.
            return new OrderDraft(
                _side,
                _contractID,
                _comments,
                _accountID,
                _allocationBlockTemplate,
                _customCompoundTemplate,
                _quantity,
                _type,
                _price,
                _price2,
                _flags,
                _execInst,
                _trailingStopData,
                _icebergData,
                _deltaTicks,
                _deltaTicks2,
                _start,
                _end,
                _submissionType,
                _senderLocation,
                _tag50);
        }


        public OrderDraftBuilder WithSide(OrderSide side)
        {
            _side = side;

            return this;
        }


        public OrderDraftBuilder WithContractID(ContractID contractID)
        {
            _contractID = contractID;

            return this;
        }


        /// <summary>
        /// Comments are checked neither by Validate nor by the draft constructor.
        /// </summary>
        public OrderDraftBuilder WithComments(string comments)
        {
            _comments = comments;

            return this;
        }


        public OrderDraftBuilder WithAccountID(AccountID accountID)
        {
            _accountID = accountID;

            return this;
        }


        /// <summary>
        /// A null template is stored as is; whether that is acceptable is decided by the new-order
        /// check.
        /// </summary>
        public OrderDraftBuilder WithAllocationBlock(AllocationBlockTemplate allocationBlockTemplate)
        {
            _allocationBlockTemplate = allocationBlockTemplate;

            return this;
        }


        public OrderDraftBuilder WithCustomCompound(CustomCompoundTemplate customCompoundTemplate)
        {
            _customCompoundTemplate = customCompoundTemplate;

            return this;
        }


        public OrderDraftBuilder WithQuantity(int quantity)
        {
            _quantity = quantity;

            return this;
        }


        public OrderDraftBuilder WithOrderType(OrderType type)
        {
            _type = type;

            return this;
        }


        public OrderDraftBuilder WithPrice(double? price)
        {
            _price = price;

            return this;
        }


        public OrderDraftBuilder WithPrice2(double? price2)
        {
            _price2 = price2;

            return this;
        }


        public OrderDraftBuilder WithFlags(OrderFlags flags)
        {
            _flags = flags;

            return this;
        }


        public OrderDraftBuilder WithExecutionInstruction(ExecInst execInst)
        {
            _execInst = execInst;

            return this;
        }


        public OrderDraftBuilder WithTrailingStop(TrailingStopData trailingStop)
        {
            _trailingStopData = trailingStop;

            return this;
        }


        public OrderDraftBuilder WithIceberg(IcebergData iceberg)
        {
            _icebergData = iceberg;

            return this;
        }


        public OrderDraftBuilder WithDeltaTicks(int? deltaTicks)
        {
            _deltaTicks = deltaTicks;

            return this;
        }


        public OrderDraftBuilder WithDeltaTicks2(int? deltaTicks2)
        {
            _deltaTicks2 = deltaTicks2;

            return this;
        }


        public OrderDraftBuilder WithStart(DateTime? start)
        {
            _start = start;

            return this;
        }


        public OrderDraftBuilder WithEnd(DateTime? end)
        {
            _end = end;

            return this;
        }


        /// <summary>
        /// AsManual and AsAutomatic are shortcuts that call this with a fixed value.
        /// </summary>
        public OrderDraftBuilder WithSubmissionType(SubmissionType submissionType)
        {
            _submissionType = submissionType;

            return this;
        }


        /// <summary>
        /// A later AsAutomatic or WithSubmissionType call replaces this setting.
        /// </summary>
        public OrderDraftBuilder AsManual()
        {
            return WithSubmissionType(SubmissionType.Manual);
        }


        public OrderDraftBuilder AsAutomatic()
        {
            return WithSubmissionType(SubmissionType.Automatic);
        }


        public OrderDraftBuilder WithSenderLocation(Location senderLocation)
        {
            _senderLocation = senderLocation;

            return this;
        }


        public OrderDraftBuilder WithTag50(Tag50 tag50)
        {
            _tag50 = tag50;

            return this;
        }


        /// <summary>
        /// Returns every error rather than only the first, so an empty list means none of the
        /// checked fields were rejected. Prices, delta ticks, comments, sender location and Tag50
        /// are not passed, so they are never reported here.
        /// </summary>
        public IReadOnlyList<OrderDraftValidationError> Validate()
        {
            return OrderDraftInvalidFieldsHelper
                .GetInvalidFieldsForNewDraft(
                    _side,
                    _contractID,
                    _accountID,
                    _allocationBlockTemplate,
                    _customCompoundTemplate,
                    _quantity,
                    _type,
                    _flags,
                    _execInst,
                    _trailingStopData,
                    _icebergData,
                    _start,
                    _end,
                    _submissionType)
                .ToList();
        }
    }
}
