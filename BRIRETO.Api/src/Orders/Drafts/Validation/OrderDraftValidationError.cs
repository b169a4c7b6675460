using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Orders.Drafts.Validation
{
    /// <summary>
    /// Base class for all validation errors
    /// </summary>
    public abstract class OrderDraftValidationError : ValidationError
    {
        public abstract string FieldName { get; }
    }
}
