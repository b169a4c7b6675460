/*
 * Indexes items of type T in a compressed prefix tree keyed by the strings a GetKeywords delegate
 * returns for each item, and finds them again by exact word, by prefix or by multi-word text. Add
 * and Remove turn an item into preformatted keywords and, when text splitting is on, put a leading
 * space before every keyword after the first, so a search can aim at the first word alone or also
 * at later words. Chunk nodes each hold one edge label, keep their children sorted for binary
 * search, and split when a new word shares only part of a label. Every public operation locks on
 * the root chunk, and searches build their result list inside that lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Collections.Tree
{
    public class Trie<T, TEquality> where TEquality : IEqualityComparer<T>, new()
    {
        /// <summary>
        /// One comparer instance per closed generic type; it decides when two items are the same,
        /// so re-adding an item under a word keeps a single copy and Remove can find it.
        /// </summary>
        private static readonly TEquality EqualityComparer = new TEquality();
        private readonly GetKeywords<T> _getKeywords;
        private readonly Func<string, string> _preFormatter;
        /// <summary>
        /// Empty-prefix node with no parent that is both the top of the tree and the lock object
        /// for every public member.
        /// </summary>
        private readonly Chunk _root;
        private readonly bool _splitText;

        /// <summary>
        /// Uses an identity preformatter, so keywords and search text are only uppercased (text) or
        /// left as returned (keywords).
        /// </summary>
        public Trie(GetKeywords<T> getKeywords, bool splitText) : this(getKeywords, splitText, x => x) { }

        public Trie(GetKeywords<T> getKeywords, bool splitText, Func<string, string> preFormatter)
        {
            _splitText = splitText;
            _getKeywords = getKeywords;
            _root = new Chunk(null, string.Empty);
            _preFormatter = preFormatter;
        }

        /// <summary>
        /// Walks the whole tree for the chunk holding the most items directly; because the
        /// comparison is strict, a tie keeps the chunk found first.
        /// </summary>
        private Chunk MaxItems
        {
            get
            {
                lock (_root)
                {
                    return _root.MaxItems;
                }
            }
        }

        /// <summary>
        /// Runs the preformatter over the delegate's array in place; unlike the text overload it
        /// neither uppercases nor splits.
        /// </summary>
        private string[] GetWords(T item)
        {
            string[] keywords = _getKeywords(item);
            for (int i = 0; i < keywords.Length; i++)
            {
                keywords[i] = _preFormatter(keywords[i]);
            }
            return keywords;
        }

        /// <summary>
        /// Splits on comma, space, semicolon and parentheses and drops empty pieces, so "RED
        /// (BLUE), INC" gives RED, BLUE, INC.
        /// </summary>
        public static string[] Splitter(string text)
        {
            return text.Split(new[] { ',', ' ', ';', '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Search text is uppercased before preformatting; without splitting, the whole text is one
        /// word.
        /// </summary>
        private string[] GetWords(string text)
        {
            text = _preFormatter(text.ToUpper());
            if (_splitText)
            {
                return Splitter(text);
            }
            return new[] { text };
        }

        public void Add(T item)
        {
            lock (_root)
            {
                string[] words = GetWords(item);
                for (int i = 0; i < words.Length; ++i)
                {
                    var current = words[i];
                    if (current == null)
                    {
                        continue;
                    }
                    // The leading space stores later words apart from first words, e.g. keywords
                    // RED, BLUE become "RED" and " BLUE"; INC and CO are dropped only in these
                    // later positions.
                    if (i > 0 && _splitText)
                    { // Not first element and is splittable from text
                        if (TrashWord(current))
                        {
                            continue;
                        }
                        current = " " + current;
                    }
                    _root.Add(item, current);
                }
            }
        }

        private bool TrashWord(string word)
        {
            if (!_splitText)
            {
                return false;
            }

            switch (word)
            {
                case "INC":
                case "CO":
                    return true;
                default:
                    return false;
            }
        }

        public struct DetailedItem
        {
            public T Item;
            public string PrefixPath;
        }

        /// <summary>
        /// Results are already materialized, so the lazy Select runs over a fixed list outside the
        /// lock.
        /// </summary>
        public IEnumerable<T> GetList(string text, TrieSearchMode mode)
        {
            return GetListInternal(text, mode).Select(item => item.Item);
        }

        public IEnumerable<DetailedItem> GetListDetailed(string text, TrieSearchMode mode)
        {
            // PrefixPath is the matched chunk's FullPrefix, such as "|AP|PLE".
            return GetListInternal(text, mode).Select(item => new DetailedItem { Item = item.Item, PrefixPath = item.Chunk.FullPrefix });
        }

        private IEnumerable<Chunk.ChunkListItem> GetListInternal(string text, TrieSearchMode mode)
        {
            var words = GetWords(text);
            if (words.Length == 0)
            {
                return Enumerable.Empty<Chunk.ChunkListItem>();
            }

            lock (_root)
            {
                // Only the first word walks the tree; the rest of the text is checked by the
                // filter below.
                var first = _root.GetList(words[0], mode);
                if (mode == TrieSearchMode.StartsWithOnly)
                {
                    // Prefix searches also match the first search word against later keywords,
                    // which were stored with a leading space.
                    first = first.Concat(_root.GetList(" " + words[0], mode));
                }

                if (words.Length > 1)
                {
                    text = _preFormatter(text.ToUpper());
                    // The item's keywords are joined with single spaces and must contain the whole
                    // preformatted text, so "RED BL" matches keywords RED, BLUE.
                    first = first.Where(x => string.Join(" ", GetWords(x.Item)).Contains(text));
                }
                // ToList runs the lazy Chunk iterators while the lock is still held.
                return first.ToList();
            }
        }

        /// <summary>
        /// Rebuilds the same space-prefixed words as Add to reach the same chunks; emptied chunks
        /// stay in the tree until RemoveIf prunes them.
        /// </summary>
        public void Remove(T item)
        {
            lock (_root)
            {
                var words = GetWords(item);
                for (int i = 0; i < words.Length; i++)
                {
                    var w = words[i];
                    if (!string.IsNullOrEmpty(w))
                    {
                        _root.Remove(item, i > 0 && _splitText ? " " + w : w);
                    }
                }
            }
        }

        /// <summary>
        /// The only operation that prunes chunks left empty.
        /// </summary>
        public void RemoveIf(Predicate<T> condition)
        {
            lock (_root)
            {
                _root.RemoveIf(condition);
            }
        }

        public void AddRange(IEnumerable<T> list)
        {
            // The lock is re-entrant, so the nested lock in Add succeeds and the whole batch is
            // applied while other callers wait.
            lock (_root)
            {
                foreach (T el in list)
                {
                    Add(el);
                }
            }
        }

        public void RemoveRange(IEnumerable<T> list)
        {
            lock (_root)
            {
                foreach (T el in list)
                {
                    Remove(el);
                }
            }
        }

        public void TrimExcess()
        {
            lock (_root)
            {
                _root.TrimExcess();
            }
        }

        /// <summary>
        /// A trie node whose label is relative to its parent; siblings never share a first
        /// character, because a word that shares one with a neighbour is routed into that
        /// neighbour.
        /// </summary>
        private class Chunk : IComparable<Chunk>
        {
            /// <summary>
            /// Kept in ordinal order by CompareTo so IndexOf can binary search.
            /// </summary>
            private List<Chunk> _children;
            private List<T> _items;
            private Chunk _parent;
            private string _prefix;

            public Chunk(Chunk parent, string prefix)
            {
                _parent = parent;
                _prefix = prefix;
            }

            /// <summary>
            /// Joins labels from the root down with "|"; the root's empty label makes the result
            /// start with "|", e.g. "|AP|PLE".
            /// </summary>
            public string FullPrefix
            {
                get
                {
                    if (_parent != null)
                    {
                        return _parent.FullPrefix + "|" + _prefix;
                    }
                    return _prefix;
                }
            }

            public Chunk MaxItems
            {
                get
                {
                    var max = _items?.Count ?? 0;
                    var item = this;
                    if (_children != null)
                        foreach (var child in _children)
                        {
                            var maxChild = child.MaxItems;
                            var count = maxChild._items?.Count ?? 0;
                            if (count > max)
                            {
                                item = maxChild;
                                max = count;
                            }
                        }
                    return item;
                }
            }

            /// <summary>
            /// Used by RemoveIf to decide which children to drop.
            /// </summary>
            private bool IsEmpty => (_items == null || _items.Count == 0) && (_children == null || _children.Count == 0);

            public int CompareTo(Chunk other)
            {
                return string.CompareOrdinal(_prefix, other._prefix);
            }

            /// <summary>
            /// Returns the child whose label is equal to or shares a first part with word, else the
            /// complemented insertion point; with children APPLE and BANANA, APRICOT sorts between
            /// them, BANANA shares nothing, APPLE shares "AP", so 0 is returned.
            /// </summary>
            private int IndexOf(string word)
            {
                if (_children == null)
                {
                    return -1;
                }
                var index = _children.BinarySearch(new Chunk(null, word));
                if (index > -1)
                {
                    return index;
                }
                index = ~index;
                if (index < _children.Count && _children[index].GetCommonPrefix(word).Length > 0)
                {
                    return index;
                }

                // Word is sibling of Chunk to the left
                if (index > 0 && _children[index - 1].GetCommonPrefix(word).Length > 0)
                {
                    return index - 1;
                }
                return ~index;
            }

            /// <summary>
            /// word still includes this chunk's label, which is stripped first; callers only pass
            /// words that start with it.
            /// </summary>
            internal void Add(T item, string word)
            {
                word = word.Substring(_prefix.Length);

                if (word.Length == 0)
                {
                    if (_items == null)
                    {
                        _items = new List<T>();
                    }
                    else
                    {
                        // Drops an equal item first so one chunk never holds the same item twice.
                        _items.RemoveAll(x => EqualityComparer.Equals(x, item));
                    }

                    _items.Add(item);
                    return;
                }

                var last = IndexOf(word);
                Chunk node;
                if (last > -1)
                {
                    node = _children[last];
                    // After the split the child's label is exactly the shared part, so the
                    // recursive Add can strip it; continuing the example, APPLE becomes AP with
                    // child PLE, then RICOT is added as a sibling of PLE.
                    node.Split(node.GetCommonPrefix(word));
                }
                else
                {
                    node = new Chunk(this, word);
                    if (_children == null)
                    {
                        _children = new List<Chunk>();
                    }
                    // ~last is the sorted insertion point from IndexOf, which keeps the children
                    // ordered.
                    _children.Insert(~last, node);
                }
                node.Add(item, word);
            }

            /// <summary>
            /// Reparents current chunk and it's children to a chunk of given common prefix
            /// </summary>
            /// <param name="commonPrefix"></param>
            private void Split(string commonPrefix)
            {
                // A word that starts with the whole label needs no split; otherwise the old
                // label's remainder, items and children move into one new child, and this chunk
                // keeps only the shared part.
                if (commonPrefix == _prefix)
                {
                    return;
                }
                var newChunk = new Chunk(this, _prefix.Substring(commonPrefix.Length)) { _items = _items, _children = _children };
                if (_children != null)
                {
                    foreach (var x in _children)
                    {
                        x._parent = newChunk;
                    }
                }
                _items = null;
                _children = new List<Chunk> { newChunk };
                _prefix = commonPrefix;
            }

            /// <summary>
            /// Compares characters from the start, e.g. label APPLE with word APRICOT gives AP, and
            /// with word APP gives APP.
            /// </summary>
            private string GetCommonPrefix(string word)
            {
                for (int i = 0; i < Math.Min(_prefix.Length, word.Length); i++)
                {
                    if (word[i] != _prefix[i])
                    {
                        return _prefix.Substring(0, i);
                    }
                }

                if (word.Length < _prefix.Length)
                {
                    return word;
                }
                return _prefix;
            }

            internal void Remove(T item, string word)
            {
                // A word shorter than the label cannot end at or below this chunk, and the check
                // also keeps Substring in range.
                if (word.Length < _prefix.Length)
                {
                    return;
                }
                word = word.Substring(_prefix.Length);

                if (word.Length == 0)
                {
                    _items?.RemoveAll(x => EqualityComparer.Equals(x, item));
                    return;
                }

                var index = IndexOf(word);
                if (index > -1)
                {
                    _children[index].Remove(item, word);
                }
            }

            public override string ToString()
            {
                return $"{FullPrefix}, {_items?.Count ?? 0} items, {_children?.Count ?? 0} children";
            }

            internal IEnumerable<ChunkListItem> GetList(string text, TrieSearchMode mode)
            {
                // A chunk matches when the text and its label overlap from the start; otherwise
                // the branch IndexOf picked only partly matched and nothing is yielded.
                if (string.IsNullOrEmpty(text) || text.StartsWith(_prefix) || _prefix.StartsWith(text))
                {
                    if (text.Length <= _prefix.Length)
                    {
                        // The text ends inside or exactly at this label; in ExactOnly mode items
                        // are yielded only when it ends exactly here.
                        var exact = mode == TrieSearchMode.ExactOnly && text.Length == _prefix.Length;
                        if (_items != null && (!(mode == TrieSearchMode.ExactOnly)) | exact)
                        {
                            foreach (var item in _items)
                            {
                                yield return new ChunkListItem { Item = item, Chunk = this };
                            }
                        }

                        // Passing empty text makes every descendant match, so non-exact modes
                        // yield the whole subtree.
                        if (_children != null && !exact)
                        {
                            foreach (var child in _children)
                            {
                                foreach (var item in child.GetList(string.Empty, mode))
                                {
                                    yield return item;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The text runs past this label, so the remainder is handed to the one
                        // child that can hold it; "APP" at AP continues as "P" into PLE.
                        text = text.Substring(_prefix.Length);
                        var last = IndexOf(text);
                        if (last > -1)
                        {
                            foreach (var item in _children[last].GetList(text, mode))
                            {
                                yield return item;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Walks children backwards so RemoveAt does not shift children not yet visited, and
            /// resets emptied lists to null to keep IsEmpty true for drained chunks.
            /// </summary>
            internal void RemoveIf(Predicate<T> condition)
            {
                if (_children != null)
                {
                    for (var i = _children.Count - 1; i >= 0; i--)
                    {
                        var child = _children[i];
                        child.RemoveIf(condition);
                        if (child.IsEmpty)
                        {
                            _children.RemoveAt(i);
                        }
                    }
                    if (_children.Count == 0)
                    {
                        _children = null;
                    }
                }

                if (_items != null)
                {
                    _items.RemoveAll(condition);
                    if (_items.Count == 0)
                    {
                        _items = null;
                    }
                }
            }

            /// <summary>
            /// Shrinks list capacities throughout the subtree.
            /// </summary>
            internal void TrimExcess()
            {
                _items?.TrimExcess();
                if (_children != null)
                {
                    _children.TrimExcess();
                    _children.ForEach(x => x.TrimExcess());
                }
            }

            /// <summary>
            /// Keeps the chunk with each hit so GetListDetailed can report its path.
            /// </summary>
            internal struct ChunkListItem
            {
                public T Item;
                public Chunk Chunk;
            }
        }
    }
}
