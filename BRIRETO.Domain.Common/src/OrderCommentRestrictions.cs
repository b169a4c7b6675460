/*
 * Decides whether an order comment may be used: it is allowed when allowKeyComments is set,
 * otherwise only when KeyComments.IsKeyComments reports false.
 */
using BRIRETO.Domain.Common.Orders;

namespace BRIRETO.Domain.Common
{
    public static class OrderCommentRestrictions
    {
        public static string FormatProhibitedCommentMessage(string comment)
        {
            return "Order comment is prohibited: " + comment;
        }
        public static bool IsValid(string comments, bool allowKeyComments)
        {
            return allowKeyComments || !KeyComments.IsKeyComments(comments);
        }
    }
}
