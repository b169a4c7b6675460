/*
 * Indexes items under keywords in a compressed prefix tree and answers prefix or exact keyword
 * queries. Add and Remove get keywords from each item through the keyword delegate and the
 * preformatter, then pass each keyword to the root Chunk. Chunk splits edge labels so that sibling
 * chunks never share a first character. Queries uppercase and preformat the text, then search by
 * its first word. When the text has several words, the hits are filtered against each item's
 * joined keywords. Every public operation locks on the root chunk, which holds the whole tree's
 * shared state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Collections.Tree;

public class Trie<T>
{
    /// <summary>
    /// Characters that separate words when text is split; Splitter drops empty pieces, so "ACME,
    /// (X)" gives ACME and X.
    /// </summary>
    private static readonly char[] SplitDivider = { ',', ' ', ';', '(', ')' };

    private readonly IEqualityComparer<T> _equalityComparer;
    private readonly GetKeywords<T> _getKeywords;
    private readonly Func<string, string> _preFormatter;
    private readonly Chunk _root;
    private readonly bool _splitText;

    public Trie(IEqualityComparer<T> equalityComparer, GetKeywords<T> getKeywords, bool splitText) : this(
        equalityComparer, getKeywords, splitText, x => x)
    {
    }

    public Trie(IEqualityComparer<T> equalityComparer, GetKeywords<T> getKeywords, bool splitText,
        Func<string, string> preFormatter)
    {
        _equalityComparer = equalityComparer;
        _splitText = splitText;
        _getKeywords = getKeywords;
        // The root has an empty label, so keywords pass through it unchanged and every FullPrefix
        // path below it starts with the "|" separator.
        _root = new Chunk(_equalityComparer, null, string.Empty);
        _preFormatter = preFormatter;
    }

    /// <summary>
    /// Locks the root and returns the chunk that holds the most items anywhere in the tree.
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

    private string[] GetWords(T item)
    {
        var words = _getKeywords(item);

        // The entries of the array returned by the keyword delegate are overwritten in place with
        // their preformatted form; unlike the text overload, keywords are not uppercased here.
        for (var i = 0; i < words.Length; i++)
            words[i] = _preFormatter(words[i]);

        return words;
    }

    public static string[] Splitter(string text)
    {
        return text.Split(SplitDivider, StringSplitOptions.RemoveEmptyEntries);
    }

    private string[] GetWords(string text)
    {
        // Query text is uppercased before the preformatter runs; with splitting off, the whole
        // text stays a single word.
        text = _preFormatter(text.ToUpper());
        return _splitText ? Splitter(text) : [text];
    }

    public void Add(T item)
    {
        lock (_root)
        {
            var words = GetWords(item);
            for (var index = 0; index < words.Length; index++)
            {
                var word = words[index];
                if (word == null) continue;
                // With splitting on, every keyword after the first skips filler words and is
                // stored with a leading space, apart from leading keywords; e.g. keywords ACME,
                // INC, TOOLS store "ACME" and " TOOLS".
                if (index > 0 && _splitText)
                {
                    if (TrashWord(word))
                        continue;

                    word = " " + word;
                }

                // Chunk.Add replaces any item equal under the comparer at the same keyword, so
                // adding an item again does not duplicate it there.
                _root.Add(item, word);
            }
        }
    }

    private bool TrashWord(string word)
    {
        return _splitText && word switch
        {
            "INC" => true,
            "CO" => true,
            _     => false
        };
    }

    public IEnumerable<T> GetList(string text, TrieSearchMode mode)
    {
        return GetListInternal(text, mode).Select(item => item.Item);
    }

    public IEnumerable<DetailedItem> GetListDetailed(string text, TrieSearchMode mode)
    {
        return GetListInternal(text, mode).Select(item => new DetailedItem { Item = item.Item, PrefixPath = item.Chunk.FullPrefix });
    }

    private IEnumerable<Chunk.ChunkListItem> GetListInternal(string text, TrieSearchMode mode)
    {
        var words = GetWords(text);

        if (words.Length == 0)
            return Enumerable.Empty<Chunk.ChunkListItem>();

        lock (_root)
        {
            IEnumerable<Chunk.ChunkListItem> enu = _root.GetList(words[0], mode);

            // In StartsWithOnly mode the first word is also looked up with a leading space, so it
            // matches later keywords as well as leading ones.
            if (mode == TrieSearchMode.StartsWithOnly)
                enu = enu.Concat(_root.GetList(" " + words[0], mode));

            // For multi-word text, the first-word hits are narrowed to items whose preformatted
            // keywords, joined by single spaces, contain the preformatted query text as a
            // substring.
            if (words.Length > 1)
            {
                text = _preFormatter(text.ToUpper());
                enu = enu.Where(x => string.Join(" ", GetWords(x.Item)).Contains(text));
            }

            return enu.ToList();
        }
    }

    public void Remove(T item)
    {
        lock (_root)
        {
            var words = GetWords(item);
            for (var index = 0; index < words.Length; index++)
            {
                var word = words[index];
                // Emptied chunks stay in the tree; only RemoveIf prunes them.
                if (!string.IsNullOrEmpty(word))
                    _root.Remove(item, index > 0 && _splitText ? " " + word : word);
            }
        }
    }

    public void RemoveIf(Predicate<T> condition)
    {
        lock (_root)
        {
            _root.RemoveIf(condition);
        }
    }

    public void AddRange(IEnumerable<T> list)
    {
        // Add re-enters this lock, which Monitor allows, so the whole batch runs without other
        // trie operations interleaving.
        lock (_root)
        {
            foreach (var item in list)
                Add(item);
        }
    }

    public void RemoveRange(IEnumerable<T> list)
    {
        lock (_root)
        {
            foreach (var item in list)
                Remove(item);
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
    /// PrefixPath is the chunk's FullPrefix, the edge labels from the root joined by "|", e.g.
    /// "|APPL|E" for an item stored under APPLE.
    /// </summary>
    public struct DetailedItem
    {
        public T Item;
        public string PrefixPath;
    }

    /// <summary>
    /// A node of the compressed tree: _prefix is the label of the edge from its parent, _items
    /// holds items whose keyword ends exactly here, and _children stay sorted ordinally by label
    /// for binary search.
    /// </summary>
    private class Chunk
        : IComparable<Chunk>
    {
        private readonly IEqualityComparer<T> _equalityComparer;
        private List<Chunk>? _children;
        private List<T>? _items;
        private Chunk? _parent;
        private string _prefix;

        public Chunk(IEqualityComparer<T> equalityComparer, Chunk? parent, string prefix)
        {
            _equalityComparer = equalityComparer;
            _parent = parent;
            _prefix = prefix;
        }

        public string FullPrefix => _parent == null ? _prefix : $"{_parent.FullPrefix}|{_prefix}";

        /// <summary>
        /// Depth-first search returning the chunk with the largest item count in this subtree; on
        /// ties the chunk found first, starting with this one, wins.
        /// </summary>
        public Chunk MaxItems
        {
            get
            {
                var maxCount = _items?.Count ?? 0;
                var result = this;
                if (_children != null)
                    foreach (var chunk in _children)
                    {
                        var curr = chunk.MaxItems;
                        var currCount = curr._items?.Count ?? 0;
                        if (currCount > maxCount)
                        {
                            result = curr;
                            maxCount = currCount;
                        }
                    }

                return result;
            }
        }

        private bool IsEmpty => (_items == null || (_items.Count == 0)) && (_children == null || (_children.Count == 0));
        /// <summary>
        /// Compares labels ordinally and nothing else, which keeps the BinarySearch in IndexOf
        /// consistent with the positions Add inserts at.
        /// </summary>
        public int CompareTo(Chunk? other) => string.CompareOrdinal(_prefix, other!._prefix);

        /// <summary>
        /// Returns the index of the child whose label shares at least its first character with
        /// word, or the ones' complement of the insertion point when none does.
        /// </summary>
        private int IndexOf(string word)
        {
            if (_children == null) return -1;
            var ind = _children.BinarySearch(new Chunk(_equalityComparer, null, word));
            if (ind > -1) return ind;

            ind = ~ind;
            // Siblings are sorted and start with distinct characters, so only the neighbours of
            // the insertion point can share a prefix; e.g. children ["APPLE"] and word "APPLY"
            // miss at point 1, and child 0 shares "APPL", so 0 is returned.
            if (ind < _children.Count && _children[ind].GetCommonPrefix(word).Length > 0) return ind;
            return ind > 0 && _children[ind - 1].GetCommonPrefix(word).Length > 0 ? ind - 1 : ~ind;
        }

        internal void Add(T item, string word)
        {
            // Callers only pass words that start with this chunk's label, because the parent first
            // splits the chunk down to the common prefix.
            word = word.Substring(_prefix.Length);
            if (word.Length == 0)
            {
                if (_items == null)
                    _items = new List<T>();
                else
                {
                    _items.RemoveAll(x => _equalityComparer.Equals(x, item));
                }

                _items.Add(item);
                return;
            }

            Chunk chunk;
            var ind = IndexOf(word);

            // A matching child is split to the shared prefix; e.g. child "APPLE" taking "APPLY"
            // becomes "APPL" with one child "E" holding the old items, and the recursion then adds
            // a child "Y".
            if (ind > -1)
            {
                chunk = _children![ind];
                chunk.Split(chunk.GetCommonPrefix(word));
            }
            else
            {
                chunk = new Chunk(_equalityComparer, this, word);
                if (_children == null)
                    _children = new List<Chunk>();

                // The complement turns back into the sorted insertion point; a null child list
                // gave -1, so insertion is at 0.
                _children.Insert(~ind, chunk);
            }

            chunk.Add(item, word);
        }

        /// <summary>
        /// Pushes the label's tail into a new sole child that takes over this chunk's items and
        /// children, reparenting those children so their FullPrefix stays correct.
        /// </summary>
        private void Split(string commonPrefix)
        {
            if (commonPrefix == _prefix) return;

            var chunk = new Chunk(_equalityComparer, this, _prefix.Substring(commonPrefix.Length))
            {
                _items    = _items,
                _children = _children
            };

            if (_children != null)
                foreach (var child in _children)
                    child._parent = chunk;

            _items    = null;
            _children = new List<Chunk> { chunk };
            _prefix   = commonPrefix;
        }

        private string GetCommonPrefix(string word)
        {
            // Yields the longest common prefix of label and word, e.g. "APPL" for APPLE and APPLY,
            // or "AP" when the word is "AP".
            for (var i = 0; i < Math.Min(_prefix.Length, word.Length); i++)
                if (word[i] != _prefix[i])
                    return _prefix.Substring(0, i);

            return word.Length < _prefix.Length ? word : _prefix;
        }

        internal void Remove(T item, string word)
        {
            // A word shorter than this label cannot end at or below this chunk, so nothing is
            // removed.
            if (word.Length < _prefix.Length) return;

            word = word.Substring(_prefix.Length);

            if (word.Length == 0)
            {
                _items?.RemoveAll(x => _equalityComparer.Equals(x, item));
            }
            else
            {
                var ind = IndexOf(word);
                if (ind > -1) _children![ind].Remove(item, word);
            }
        }

        public override string ToString()
        {
            return $"{FullPrefix}, {_items?.Count ?? 0} items, {_children?.Count ?? 0} children";
        }

        internal IEnumerable<ChunkListItem> GetList(string text, TrieSearchMode mode)
        {
            // Yields nothing when neither text nor label is a prefix of the other; empty text
            // matches every chunk, which is how whole subtrees are listed.
            if (!string.IsNullOrEmpty(text) && !text.StartsWith(_prefix) && !_prefix.StartsWith(text))
                yield break;

            // Text ending within this label makes this chunk the match; e.g. query "APP" reaching
            // "APPL" lists it and every descendant, while ExactOnly yields only items here and
            // only when the text ends exactly at the label's end.
            if (text.Length <= _prefix.Length)
            {
                var exact = mode == TrieSearchMode.ExactOnly && text.Length == _prefix.Length;
                if (_items != null && (mode != TrieSearchMode.ExactOnly || exact))
                    foreach (var item in _items)
                        yield return new ChunkListItem { Item = item, Chunk = this };

                if (_children != null && !exact)
                    foreach (var child in _children)
                    foreach (var item in child.GetList(string.Empty, mode))
                        yield return item;
            }
            else
            {
                // Longer text drops this label and descends into the one child that can share its
                // next character.
                text = text.Substring(_prefix.Length);
                var ind = IndexOf(text);

                if (ind > -1)
                    foreach (var item in _children![ind].GetList(text, mode))
                        yield return item;
            }
        }

        internal void RemoveIf(Predicate<T> condition)
        {
            // Post-order pass: children are cleaned first and dropped once they hold neither items
            // nor children, walking backward so RemoveAt skips nothing; empty lists go back to
            // null.
            if (_children != null)
            {
                for (var i = _children.Count - 1; i >= 0; i--)
                {
                    var chunk = _children[i];
                    chunk.RemoveIf(condition);
                    if (chunk.IsEmpty)
                        _children.RemoveAt(i);
                }

                if (_children.Count == 0)
                    _children = null;
            }

            if (_items != null)
            {
                _items.RemoveAll(condition);
                if (_items.Count == 0)
                    _items = null;
            }
        }

        internal void TrimExcess()
        {
            // Shrinks list capacities throughout the subtree.
            _items?.TrimExcess();
            if (_children != null)
            {
                _children.TrimExcess();
                _children.ForEach(x => x.TrimExcess());
            }
        }

        internal struct ChunkListItem
        {
            public Chunk Chunk;
            public T Item;
        }
    }
}
