/*
 * Validation error for the Comments field whose message text is supplied by the caller rather than
 * fixed.
 */
using System;

namespace BRIRETO.Api.Orders.Drafts.Validation
{
    /// <summary>
    /// Describes an invalid comment
    /// </summary>
    public sealed class InvalidCommentError : OrderDraftValidationError
    {
        public InvalidCommentError(String message)
        {
            Message = message;
        }

        public override string Message { get; }

        public override string FieldName => "Comments";
    }
}
