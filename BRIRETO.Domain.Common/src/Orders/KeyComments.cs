/*
 * Recognizes special order comment strings. Give-in comments match a case-insensitive prefix, and
 * the others match the whole string through StrEqual.
 */
using System;

namespace BRIRETO.Domain.Common.Orders
{
    public static class KeyComments
    {
        public const string External = "External";
        public const string Admin = "Admin";
        public const string Bogus = "BOGUS";
        public const string GiveIn = "Give-in";
        public const string SendToUbix = "SEND-TO-UBIX";

        /// <summary>
        /// Example: 'give-in 42' and 'GIVE-IN' both match; null or empty gives false.
        /// </summary>
        public static bool IsGiveIn(string comments)
        {
            return !string.IsNullOrEmpty(comments) && comments.ToLower().StartsWith(GiveIn.ToLower());
        }

        public static bool IsBogus(string comments)
        {
            return comments.StrEqual(Bogus);
        }

        public static bool IsSendToUbix(string comments)
        {
            return comments.StrEqual(SendToUbix);
        }

        public static bool IsExternal(string comments)
        {
            return comments.StrEqual(External);
        }

        public static bool IsAdmin(string comments)
        {
            return comments.StrEqual(Admin);
        }

        /// <summary>
        /// Null or whitespace-only comments are rejected before any single check, so StrEqual never
        /// sees them here.
        /// </summary>
        public static bool IsKeyComments(string comments)
        {
            return !String.IsNullOrWhiteSpace(comments) && (IsAdmin(comments) || IsExternal(comments) || IsSendToUbix(comments) || IsBogus(comments) || IsGiveIn(comments));
        }
    }
}
