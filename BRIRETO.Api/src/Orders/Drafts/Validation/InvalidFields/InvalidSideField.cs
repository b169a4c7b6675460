/*
 * Invalid-field result for an order side equal to None; its message names the Side property and
 * the None value.
 */
using BRIRETO.Api.Values.Orders;
using System;

namespace BRIRETO.Api.Orders.Drafts.Validation.InvalidFields
{
    /// <inheritdoc/>
    public sealed class InvalidSideField : OrderDraftInvalidField
    {
        /// <inheritdoc/>
        public override string FieldName => "Side";

        /// <inheritdoc/>
        public override string Message => string.Format("{0} must not be {1}", nameof(OrderDraft.Side), OrderSide.None);

        /// <inheritdoc/>
        internal override ArgumentException GetException()
        {
            // Only the message is passed, so the resulting InvalidEnumArgumentException carries no
            // parameter name.
            return new System.ComponentModel.InvalidEnumArgumentException(Message);
        }
    }
}
