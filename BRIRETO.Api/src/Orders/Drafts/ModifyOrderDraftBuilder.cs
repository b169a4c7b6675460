/*
 * Mutable, fluent builder for ModifyOrderDraft. Each With method overwrites one field and returns
 * the same instance, so calls chain and the last write wins. FromOrder seeds most fields from an
 * existing order's current version, and later With calls adjust them. Validate returns every
 * invalid field as a list without throwing, whereas Build constructs the draft and lets its
 * constructors throw on the first invalid field. The builder also tracks a submission type, set
 * only by FromOrder, which Validate checks but Build does not pass on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Orders.Drafts.Validation;
using BRIRETO.Api.Orders.Drafts.Validation.InvalidFields;
using BRIRETO.Api.Orders.ExtendedData;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;


namespace BRIRETO.Api.Orders.Drafts
{
    public class ModifyOrderDraftBuilder
    {
        private OrderID _originalOrderID;
        /// <summary>
        /// Starts at one unit. Every other field starts at its type's default: a zero enum value or
        /// null.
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
        /// Leaves all fields at their defaults, including a null original order ID and quantity 1.
        /// </summary>
        public ModifyOrderDraftBuilder()
        {
        }


        /// <summary>
        /// Sets every field except the submission type, so Validate checks its default value unless
        /// FromOrder is called later.
        /// </summary>
        public ModifyOrderDraftBuilder(
            OrderID originalOrderID,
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
            Location senderLocation,
            Tag50 tag50)
        {
            _originalOrderID = originalOrderID;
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
            _senderLocation = senderLocation;
            _tag50 = tag50;
        }


        /// <exception cref="OrderDraftValidationException">
        ///     OrderDraft failed validation due to one or more InvalidFields.
        /// </exception>
        public ModifyOrderDraft Build()
        {
            // Each call builds a new immutable draft from the current field values, so the builder
            // can be adjusted and reused without affecting drafts already built.
            return new ModifyOrderDraft(
                _originalOrderID,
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
                _senderLocation,
                _tag50);
        }


        /// <summary>
        /// Quantity, type, prices and flags come from the order itself. The extended fields and
        /// submission type come from order.Versions.Current and its Command. Sender location and
        /// Tag50 are not copied and keep whatever was set before.
        /// </summary>
        public ModifyOrderDraftBuilder FromOrder(IOrder order)
        {
            _originalOrderID = order.ID;
            _quantity = order.Quantity;
            _type = order.Type;
            _price = order.Price;
            _price2 = order.Price2;
            _flags = order.Flags;
            _execInst = order.Versions.Current.ExecInst;
            _trailingStopData = order.Versions.Current.TrailingStopData;
            _icebergData = order.Versions.Current.IcebergData;
            _deltaTicks = order.Versions.Current.DeltaTicks;
            _deltaTicks2 = order.Versions.Current.DeltaTicks2;
            _start = order.Versions.Current.Start;
            _end = order.Versions.Current.End;
            // Taken from the command behind the current version; only Validate reads it.
            _submissionType = order.Versions.Current.Command.SubmissionType;

            return this;
        }


        public ModifyOrderDraftBuilder WithOriginalOrderID(OrderID originalOrderID)
        {
            _originalOrderID = originalOrderID;

            return this;
        }


        public ModifyOrderDraftBuilder WithQuantity(int quantity)
        {
            _quantity = quantity;

            return this;
        }


        public ModifyOrderDraftBuilder WithOrderType(OrderType type)
        {
            _type = type;

            return this;
        }


        public ModifyOrderDraftBuilder WithPrice(double? price)
        {
            _price = price;

            return this;
        }


        public ModifyOrderDraftBuilder WithPrice2(double? price2)
        {
            _price2 = price2;

            return this;
        }


        public ModifyOrderDraftBuilder WithFlags(OrderFlags flags)
        {
            _flags = flags;

            return this;
        }


        public ModifyOrderDraftBuilder WithExecutionInstruction(ExecInst execInst)
        {
            _execInst = execInst;

            return this;
        }

        
        /// <summary>
        /// Passing null drops a trailing stop copied by FromOrder. Whether the result is valid is
        /// decided by Validate or Build.
        /// </summary>
        public ModifyOrderDraftBuilder WithTrailingStop(TrailingStopData trailingStop)
        {
            _trailingStopData = trailingStop;

            return this;
        }


        /// <summary>
        /// Passing null drops an iceberg setting copied by FromOrder, with the same validation
        /// caveat as the trailing stop.
        /// </summary>
        public ModifyOrderDraftBuilder WithIceberg(IcebergData iceberg)
        {
            _icebergData = iceberg;

            return this;
        }


        public ModifyOrderDraftBuilder WithDeltaTicks(int? deltaTicks)
        {
            _deltaTicks = deltaTicks;

            return this;
        }


        public ModifyOrderDraftBuilder WithDeltaTicks2(int? deltaTicks2)
        {
            _deltaTicks2 = deltaTicks2;

            return this;
        }


        public ModifyOrderDraftBuilder WithStart(DateTime? start)
        {
            _start = start;

            return this;
        }


        public ModifyOrderDraftBuilder WithEnd(DateTime? end)
        {
            _end = end;

            return this;
        }


        public ModifyOrderDraftBuilder WithSenderLocation(Location senderLocation)
        {
            _senderLocation = senderLocation;

            return this;
        }


        public ModifyOrderDraftBuilder WithTag50(Tag50 tag50)
        {
            _tag50 = tag50;

            return this;
        }

        
        /// <summary>
        /// Never throws for invalid fields. ToList materializes the whole sequence, so every
        /// problem is reported at once. Prices, delta ticks, sender location and Tag50 are not
        /// passed to this check.
        /// </summary>
        public IReadOnlyList<OrderDraftValidationError> Validate()
        {
            return OrderDraftInvalidFieldsHelper
                .GetInvalidFieldsForModifyDraft(
                    _originalOrderID,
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
