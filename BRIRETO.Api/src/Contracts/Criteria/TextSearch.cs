/*
 * Describes a text match as the text plus a comparison mode, with factory methods for exact,
 * starts-with and contains matching.
 */
using System;

using BRIRETO.Api.Values.Contracts.Lookup;

namespace BRIRETO.Api.Contracts.Criteria
{
    public sealed class TextSearch
    {
        public const int MaxTextLength = 256;

        public TextSearch(string text, TextSearchMode mode)
        {
            if (text == null) {
                throw new ArgumentNullException(nameof(text));
            }
            // Up to 256 characters are allowed, so a 256-character string passes and a
            // 257-character one throws InvalidOperationException. An empty string is accepted.
            if (text.Length > MaxTextLength) {
                throw new InvalidOperationException($"Max {nameof(text)} length is {MaxTextLength}");
            }
        
            Text = text;
            Mode = mode;
        }

        public string Text { get; }

        public TextSearchMode Mode { get; }

        public static TextSearch CreateExact(string searchText)
        {
            return new TextSearch(searchText, TextSearchMode.Exact);
        }

        public static TextSearch CreateStartsWith(string searchText)
        {
            return new TextSearch(searchText, TextSearchMode.StartsWith);
        }

        /// <summary>
        /// Uses TextSearchMode.Contains, and like the other factories it goes through the same null
        /// and length checks in the constructor.
        /// </summary>
        public static TextSearch CreateAnyInclusion(string searchText)
        {
            return new TextSearch(searchText, TextSearchMode.Contains);
        }
    }
}
