/*
 * Describes a change to an existing order: the shared order fields from BaseOrderDraft plus the ID
 * of the order being modified. Construction validates in two stages, base fields first, then the
 * original order ID through the modify-specific check, and throws the first error found at either
 * stage. ToString renders the fields as semicolon-separated name:value pairs.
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
    /// The drafting object for a modifying order that wants to be processed by the order engine.
    /// </summary>
    public sealed class ModifyOrderDraft : BaseOrderDraft
    {
        public ModifyOrderDraft(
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
            Tag50 tag50) :
            base(
                quantity,
                type,
                price,
                price2,
                flags,
                execInst,
                trailingStopData,
                icebergData,
                deltaTicks,
                deltaTicks2, 
                start, 
                end, 
                senderLocation, 
                tag50)
        {
            // Runs only after the base constructor succeeded, so an invalid original ID is
            // reported only when the shared fields are valid.
            var firstErrorIfAny = OrderDraftInvalidFieldsHelper
                .GetSpecificInvalidFieldsForModifyDraft(originalOrderID)
                .FirstOrDefault();

            if (firstErrorIfAny != null)
            {
                throw firstErrorIfAny.GetException();
            }

            OriginalOrderID = originalOrderID;
        }


        public OrderID OriginalOrderID { get; }

        
        /// <summary>
        /// A null nullable or reference value prints as empty text, e.g. Price:; when no price is
        /// set. TrailingStopData and IcebergData print through their own ToString.
        /// </summary>
        public override string ToString() =>
            $"{nameof(OriginalOrderID)}:{OriginalOrderID};" +
            $"{nameof(Type)}:{Type};" +
            $"{nameof(Price)}:{Price};" +
            $"{nameof(Price2)}:{Price2};" +
            $"{nameof(Flags)}:{Flags};" +
            $"{nameof(ExecInst)}:{ExecInst};" +
            $"{nameof(DeltaTicks)}:{DeltaTicks};" +
            $"{nameof(DeltaTicks2)}:{DeltaTicks2};" +
            $"{nameof(Start)}:{Start};" +
            $"{nameof(End)}:{End};" +
            $"{nameof(SenderLocation)}:{SenderLocation};" +
            $"{nameof(Tag50)}:{Tag50};" +
            $"{nameof(TrailingStopData)}:{TrailingStopData};" +
            $"{nameof(IcebergData)}:{IcebergData}";
    }
}
