/*
 * Exception carrying the full list of draft validation errors, with a message that lists each
 * error on its own line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Orders.Drafts.Validation;
using BRIRETO.Api.Utils;


namespace BRIRETO.Api.Orders.Drafts
{
    public sealed class OrderDraftValidationException : ValidationException
    {
        /// <summary>
        /// Aggregate seeds with a newline and adds a newline before each error. Errors e1 and e2
        /// give the prefix, a blank line, e1, then e2. An empty list leaves the prefix and one
        /// newline.
        /// </summary>
        public OrderDraftValidationException(IReadOnlyList<OrderDraftValidationError> validationErrors) :
            base("Invalid OrderDraft: " + validationErrors.Aggregate(Environment.NewLine, (a, b) => a + Environment.NewLine + b))
        {
            ValidationErrors = validationErrors;
        }


        public IReadOnlyList<OrderDraftValidationError> ValidationErrors { get; }
    }
}
