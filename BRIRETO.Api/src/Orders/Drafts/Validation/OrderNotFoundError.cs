/*
 * Reports that a modify order draft names an original order that was not found, keeping that
 * order's ID and pointing the error at the draft's OriginalOrderID field.
 */
namespace BRIRETO.Api.Orders.Drafts.Validation
{
    /// <summary>
    /// Describes invalid or non-existing original OrderID for order modification
    /// </summary>
    public sealed class OrderNotFoundError : OrderDraftValidationError
    {
        public OrderNotFoundError(OrderID originalOrderID)
        {
            OriginalOrderID = originalOrderID;
        }

        public OrderID OriginalOrderID { get; }

        /// <summary>
        /// Reads OriginalOrderID.Value each time Message is read, so the text always shows the
        /// stored ID.
        /// </summary>
        public override string Message => string.Format("Original {0} {1} of {2} not found", nameof(OrderID), OriginalOrderID.Value, "ModifyOrderDraft");

        /// <summary>
        /// nameof gives just the property name, OriginalOrderID, and keeps it in step if
        /// ModifyOrderDraft renames that property.
        /// </summary>
        public override string FieldName => nameof(ModifyOrderDraft.OriginalOrderID);
    }
}
