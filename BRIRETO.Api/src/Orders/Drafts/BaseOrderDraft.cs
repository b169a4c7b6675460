/*
 * Holds the fields shared by new and modifying order drafts, and checks them before storing any.
 * The constructor asks OrderDraftInvalidFieldsHelper for invalid fields among quantity, type,
 * flags, execution instruction, trailing stop, iceberg and the start/end window, and throws the
 * first one's exception. Prices, delta ticks, sender location and Tag50 are stored without this
 * check. Derived drafts run their own checks only after this constructor returns, so base errors
 * surface first. Every property is get-only once built.
 */
using System;
using System.Linq;
using BRIRETO.Api.Orders.Drafts.Validation.InvalidFields;
using BRIRETO.Api.Orders.ExtendedData;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;


namespace BRIRETO.Api.Orders.Drafts
{
    /// <summary>
    /// Base drafting object for orders that want to be processed by the order engine.
    /// </summary>
    public abstract class BaseOrderDraft
    {
         protected BaseOrderDraft(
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
            // Only the first error is used here; the builders' Validate methods are the way to get
            // the whole list.
            var firstErrorIfAny = OrderDraftInvalidFieldsHelper.GetInvalidFieldsForBaseDraft(
                quantity,
                type,
                flags,
                execInst,
                trailingStopData,
                icebergData,
                start,
                end).FirstOrDefault();

            if (firstErrorIfAny != null)
            {
                // Throwing from the constructor means the caller never receives a draft whose
                // shared fields failed the check.
                throw firstErrorIfAny.GetException();
            }

            Quantity = quantity;
            Type = type;
            Price = price;
            Price2 = price2;
            Flags = flags;
            ExecInst = execInst;
            TrailingStopData = trailingStopData;
            IcebergData = icebergData;
            DeltaTicks = deltaTicks;
            DeltaTicks2 = deltaTicks2;
            Start = start;
            End = end;
            SenderLocation = senderLocation;
            Tag50 = tag50;
        }

        public int Quantity { get; }

        public OrderType Type { get; }

        public double? Price { get; }

        public double? Price2 { get; }

        public OrderFlags Flags { get; }

        public ExecInst ExecInst { get; }

        public TrailingStopData TrailingStopData { get; }
        
        public IcebergData IcebergData { get; }

        public int? DeltaTicks { get; }

        public int? DeltaTicks2 { get; }

        public DateTime? Start { get;}

        public DateTime? End { get; }

        public Location SenderLocation { get; }

        public Tag50 Tag50 { get; }
    }
}
