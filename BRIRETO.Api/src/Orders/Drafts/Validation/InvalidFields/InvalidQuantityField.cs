/*
 * Invalid-field result for a quantity below one.
 */
using System;

namespace BRIRETO.Api.Orders.Drafts.Validation.InvalidFields
{
    /// <inheritdoc/>
    public sealed class InvalidQuantityField : OrderDraftInvalidField
    {
        /// <inheritdoc/>
        public override string FieldName => "Quantity";

        /// <inheritdoc/>
        public override string Message => "Quantity must be > 0";

        /// <inheritdoc/>
        internal override ArgumentException GetException()
        {
            // Callers get an ArgumentOutOfRangeException carrying the field name Quantity and the
            // message, instead of the base class's plain ArgumentException.
            return new ArgumentOutOfRangeException(FieldName, Message);
        }
    }
}
