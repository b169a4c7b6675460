/*
 * Invalid-field result for a modify draft that lacks the ID of the order it modifies.
 */
using System;

namespace BRIRETO.Api.Orders.Drafts.Validation.InvalidFields
{
    /// <inheritdoc/>
    public sealed class NullOriginalOrderIDField : OrderDraftInvalidField
    {
        /// <inheritdoc/>
        public override string FieldName => "OriginalOrderID";

        /// <inheritdoc/>
        public override string Message => "OriginalOrderID must not be null";

        /// <inheritdoc/>
        internal override ArgumentException GetException()
        {
            // Yields an ArgumentNullException named after OriginalOrderID with the exception's
            // default message, not this class's Message text.
            return new ArgumentNullException(nameof(ModifyOrderDraft.OriginalOrderID));
        }
    }
}
