/*
 * Shared base for invalid-field results about undeclared enum values; the message is built from
 * the subclass's field name, for example "Side must be defined".
 */
using System;

namespace BRIRETO.Api.Orders.Drafts.Validation.InvalidFields
{
    /// <inheritdoc/>
    public abstract class UndefinedEnumField : OrderDraftInvalidField
    {
        /// <inheritdoc/>
        public override string Message => FieldName + " must be defined";

        /// <inheritdoc/>
        internal override ArgumentException GetException()
        {
            return new System.ComponentModel.InvalidEnumArgumentException(this.Message);
        }
    }
}
