/*
 * Validation error for a limit or stop price that is not positive; the caller-supplied field name
 * also starts the message.
 */
namespace BRIRETO.Api.Orders.Drafts.Validation
{
    /// <summary>
    /// Describes invalid limit or stop price
    /// </summary>
    public sealed class InvalidPriceError : OrderDraftValidationError
    {
        public InvalidPriceError(string fieldName)
        {
            FieldName = fieldName;
        }

        public override string Message => FieldName + " must be greater than 0";

        public override string FieldName { get; }
    }
}
