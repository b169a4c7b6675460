/*
 * Joins draft validation errors into one string, with one error per line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Orders.Drafts.Validation;

namespace BRIRETO.Clients.WinForms.Classes.Drafts
{
    public static class OrderDraftValidationErrorExtensions
    {
        public static string ToLines(this IReadOnlyList<OrderDraftValidationError> errors)
        {
            // The string starts with a newline, so the first error sits below any preceding text;
            // an empty list gives just a newline.
            return Environment.NewLine + string.Join(Environment.NewLine, errors.Select(e => e.ToString()));
        }
    }
}
