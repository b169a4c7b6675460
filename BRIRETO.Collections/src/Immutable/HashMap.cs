/*
 * Implements an immutable hash map that changes its representation with size: a shared empty
 * instance, nodes holding one, two or three entries that compare keys directly, a list node for
 * keys whose shifted hashes all agree, and a HashTrieMap for larger sets. Get and Update compute a
 * bit-mixed hash of the key and pass it to GetInternal or UpdateInternal at level 0, where the
 * level is the right shift applied to that hash. The nodes shown never change their readonly
 * fields; every update builds and returns a new node. Growth is chained: each small node's
 * UpdateInternal creates the next larger node, and a full three-entry node hands off to the list
 * node or to a HashTrieMap.
 */
using System.Collections.Generic;
using System.Linq;
using LanguageExt;

namespace BRIRETO.Collections.Immutable
{
    /// <summary>
    /// Base of every node kind; callers get one through Empty or a Create overload, never by
    /// constructing a subclass.
    /// </summary>
    internal abstract class HashMap<TKey, TValue> : Map<TKey, TValue>
    {
        /// <summary>
        /// One shared instance per closed generic type, so every empty map of the same key and
        /// value types is this object.
        /// </summary>
        public static readonly HashMap<TKey, TValue> Empty = new EmptyMap();
        /// <summary>
        /// The hash passed in is the mixed value from GetHashCode, and level is how far it is
        /// shifted right; the small nodes and the list node ignore both and compare keys directly.
        /// </summary>
        protected internal abstract Option<TValue> GetInternal(TKey key, int hash, int level);
        /// <summary>
        /// Returns the new map and leaves the receiver untouched; the small nodes ignore hash and
        /// level until a fourth distinct key arrives.
        /// </summary>
        protected internal abstract HashMap<TKey, TValue> UpdateInternal(TKey key, TValue value, int hash, int level);

        public static HashMap<TKey, TValue> Create(TKey key, TValue value)
        {
            return new Map1(key, value);
        }
        
        public static HashMap<TKey, TValue> Create(TKey key1, TValue value1, TKey key2, TValue value2)
        {
            return new Map2(key1, value1, key2, value2);
        }

        public static HashMap<TKey, TValue> Create(TKey key1, TValue value1, TKey key2, TValue value2, TKey key3, TValue value3)
        {
            return new Map3(key1, value1, key2, value2, key3, value3);
        }

        /// <summary>
        /// Each item carries its precomputed hash as Key and the actual pair as Value. Zero, one or
        /// two entries produce small nodes; three or more produce a trie seeded with the first
        /// entry.
        /// </summary>
        public static HashMap<TKey, TValue> Create(IEnumerable<KeyValuePair<int,KeyValuePair<TKey, TValue>>> items, int level)
        {
            var entries = ToArray(items);
            if (entries.Length == 0)
            {
                return Empty;
            }

            if (entries.Length == 1)
            {
                return Create(entries[0].Value.Key, entries[0].Value.Value);
            }

            if (entries.Length == 2)
            {
                // Going through Map1.UpdateInternal lets two equal keys collapse into a single
                // entry, with the second value kept, instead of making a Map2 with a duplicate.
                return Create(entries[0].Value.Key, entries[0].Value.Value).UpdateInternal(entries[1].Value.Key, entries[1].Value.Value, entries[1].Key, level);
            }

            // The seed entry's hash is shifted by level here, while each later entry is passed
            // with its unshifted hash and the level.
            HashMap<TKey, TValue> hashMap = new HashTrieMap<TKey, TValue>(entries[0].Value.Key, entries[0].Value.Value, entries[0].Key >> level);
            for (var i = 1; i < entries.Length; i++)
                hashMap = hashMap.UpdateInternal(entries[i].Value.Key, entries[i].Value.Value, entries[i].Key, level);
            return hashMap;
        }
        
        /// <summary>
        /// Hashes every key once with the mixing function and starts at level 0, the same values
        /// Get and Update use later.
        /// </summary>
        public static HashMap<TKey, TValue> Create(IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            return Create(items.Select(x => new KeyValuePair<int,KeyValuePair<TKey, TValue>>(GetHashCode(x.Key), x)), 0);
        }

        /// <summary>
        /// Virtual so that EmptyMap can return a Map1 directly without hashing.
        /// </summary>
        public virtual HashMap<TKey, TValue> Update(TKey key, TValue value)
        {
            var hash = GetHashCode(key);
            return UpdateInternal(key, value, hash, 0);
        }

        /// <summary>
        /// Bridges the base Map update to the typed Update, so calls through a Map reference still
        /// go through the hashing path.
        /// </summary>
        public sealed override Map<TKey, TValue> _Update(TKey key, TValue value)
        {
            return Update(key, value);
        }

        /// <summary>
        /// Mixes the key's own hash code with shifts, adds and xors so that keys whose hash codes
        /// differ only slightly land far apart. Arithmetic is unchecked by default, so the
        /// additions wrap on overflow instead of throwing.
        /// </summary>
        internal static int GetHashCode(TKey key)
        {
            // A null reference key makes this call throw before any mixing.
            var h = key.GetHashCode();
            var i = h + ~(h << 9);
            var j = i ^ (i >> 14);
            var k = j + (j << 4);
            return k ^ (k >> 10);
        }

        /// <summary>
        /// Counts the set bits of x; zero returns 0.
        /// </summary>
        internal static int GetBitCount(uint x)
        {
            int result = 0;
            while (x > 0)
            {
                // Clears the lowest set bit on each pass, so the loop runs once per set bit: for
                // 11 (binary 1011) it goes 11, then 10, then 8, then 0, giving 3.
                x &= x - 1;
                result++;
            }
            return result;
        }
        
        public override Option<TValue> Get(TKey key)
        {
            // Skips hashing for maps that report themselves empty, including a list node whose
            // array has no entries.
            if (IsEmpty)
            {
                return Option<TValue>.None;
            }
            var hash = GetHashCode(key);
            return GetInternal(key, hash, 0);
        }

        private static T[] ToArray<T>(IEnumerable<T> source)
        {
            return source.ToArray();
        }
        
        /// <summary>
        /// The shared empty node; every lookup misses, and any update yields a one-entry map.
        /// </summary>
        private class EmptyMap : HashMap<TKey, TValue>
        {
            public override bool IsEmpty => true;
            public override Option<TValue> Get(TKey key)
            {
                return Option<TValue>.None;
            }

            public override IEnumerable<KeyValuePair<TKey, TValue>> ToEnumerable()
            {
                yield break;
            }

            protected internal override Option<TValue> GetInternal(TKey key, int hash, int level)
            {
                return Option<TValue>.None;
            }

            public override HashMap<TKey, TValue> Update(TKey key, TValue value)
            {
                return Create(key, value);
            }

            /// <summary>
            /// Hash and level are ignored because a single entry needs no trie position.
            /// </summary>
            protected internal override HashMap<TKey, TValue> UpdateInternal(TKey key, TValue value, int hash, int level)
            {
                return Update(key, value);
            }
        }
        
        /// <summary>
        /// Holds entries whose keys produced the same shifted hash, in an array searched linearly.
        /// </summary>
        private class HashCollectionMap : HashMap<TKey, TValue>
        {
            private readonly KeyValuePair<TKey, TValue>[] _elems;
            public override bool IsEmpty => _elems.Length == 0;
            public HashCollectionMap(IEnumerable<KeyValuePair<TKey, TValue>> items)
            {
                _elems = items.ToArray();
            }


            /// <summary>
            /// Returns the first entry whose key matches, in array order.
            /// </summary>
            public override Option<TValue> Get(TKey key)
            {
                for (var i = 0; i < _elems.Length; i++)
                {
                    if (IsKeyEqual(key, _elems[i].Key))
                    {
                        return new Some<TValue>(_elems[i].Value);
                    }
                }
                return Option<TValue>.None;
            }

            /// <summary>
            /// Every key here shares the same shifted hash, so the hash and level do not help and a
            /// full scan is used.
            /// </summary>
            protected internal override Option<TValue> GetInternal(TKey key, int hash, int level)
            {
                return Get(key);
            }
            public override IEnumerable<KeyValuePair<TKey, TValue>> ToEnumerable()
            {
                return _elems;
            }
            protected internal override HashMap<TKey, TValue> UpdateInternal(TKey key, TValue value, int hash, int level)
            {
                return Update(key, value);
            }

            /// <summary>
            /// Builds a fresh array through Merge; the existing array is never written to.
            /// </summary>
            public override HashMap<TKey, TValue> Update(TKey key, TValue value)
            {
                return new HashCollectionMap(Merge(_elems, new KeyValuePair<TKey, TValue>(key, value)));
            }

            /// <summary>
            /// Keeps array order: the first entry with a matching key is replaced in place by the
            /// new pair, any later matches are dropped, and an unmatched key is appended. For
            /// example, updating b to 5 in [(a,1),(b,2)] gives [(a,1),(b,5)], and adding c with 3
            /// gives [(a,1),(b,2),(c,3)].
            /// </summary>
            static IEnumerable<KeyValuePair<TKey, TValue>> Merge(KeyValuePair<TKey, TValue>[] elems, KeyValuePair<TKey, TValue> keyValuePair)
            {
                var found = false;
                foreach (KeyValuePair<TKey, TValue> pair in elems)
                {
                    if (IsKeyEqual(pair.Key, keyValuePair.Key))
                    {
                        // Guards against emitting the new pair twice when the array already holds
                        // several entries with equal keys.
                        if (!found)
                        {
                            yield return keyValuePair;
                            found = true;
                        }
                    }
                    else
                    {
                        yield return pair;
                    }
                }

                if (!found)
                    yield return keyValuePair;
            }
        }

        /// <summary>
        /// Entry nodes compare keys directly; Map2 and Map3 inherit its fields, its IsEmpty and its
        /// GetInternal, which dispatches to their overridden Get.
        /// </summary>
        private class Map1 : HashMap<TKey, TValue>
        {
            protected readonly TKey Key1;
            protected readonly TValue Value1;

            public Map1(TKey key, TValue value)
            {
                Key1 = key;
                Value1 = value;
            }

            public override bool IsEmpty => false;

            public override Option<TValue> Get(TKey key)
            {
                if (!IsKeyEqual(key, Key1))
                {
                    return Option<TValue>.None;
                }
                return new Some<TValue>(Value1);
            }
            protected internal override Option<TValue> GetInternal(TKey key, int hash, int level)
            {
                return Get(key);
            }
            public override IEnumerable<KeyValuePair<TKey, TValue>> ToEnumerable()
            {
                yield return new KeyValuePair<TKey, TValue>(Key1, Value1);
            }

            /// <summary>
            /// An equal key yields a fresh Map1 holding the new key and value; a different key
            /// yields a Map2 with the existing entry first.
            /// </summary>
            protected internal override HashMap<TKey, TValue> UpdateInternal(TKey key, TValue value, int hash, int level)
            {
                if (IsKeyEqual(key, Key1))
                {
                    return Create(key, value);
                }
                return Create(Key1, Value1, key, value);
            }
        }

        /// <summary>
        /// Uses the Key1 and Value1 fields of Map1 as its first entry.
        /// </summary>
        private class Map2 : Map1
        {
            protected readonly TKey Key2;
            protected readonly TValue Value2;

            public Map2(TKey key1, TValue value1, TKey key2, TValue value2) : base(key1, value1)
            {
                Key2 = key2;
                Value2 = value2;
            }

            public override Option<TValue> Get(TKey key)
            {
                if (IsKeyEqual(key, Key1))
                {
                    return new Some<TValue>(Value1);
                }

                if (IsKeyEqual(key, Key2))
                {
                    return new Some<TValue>(Value2);
                }

                return Option<TValue>.None;
            }

            /// <summary>
            /// A replaced key moves to the front: updating b in Map2(a, b) gives Map2(b, a). A new
            /// key is appended as the third entry of a Map3.
            /// </summary>
            protected internal override HashMap<TKey, TValue> UpdateInternal(TKey key, TValue value, int hash, int level)
            {
                if (IsKeyEqual(key, Key1))
                {
                    return Create(key, value, Key2, Value2);
                }

                if (IsKeyEqual(key, Key2))
                {
                    return Create(key, value, Key1, Value1);
                }

                return Create(Key1, Value1, Key2, Value2, key, value);
            }

            public override IEnumerable<KeyValuePair<TKey, TValue>> ToEnumerable()
            {
                yield return new KeyValuePair<TKey, TValue>(Key1, Value1);
                yield return new KeyValuePair<TKey, TValue>(Key2, Value2);
            }
        }

        /// <summary>
        /// Largest entry node; a fourth distinct key makes it leave the entry-node family.
        /// </summary>
        private class Map3 : Map2
        {
            private readonly TKey _key3;
            private readonly TValue _value3;

            public Map3(TKey key1, TValue value1, TKey key2, TValue value2, TKey key3, TValue value3) : base(key1, value1, key2, value2)
            {
                _key3 = key3;
                _value3 = value3;
            }

            public override Option<TValue> Get(TKey key)
            {
                if (IsKeyEqual(key, Key1))
                {
                    return new Some<TValue>(Value1);
                }
                if (IsKeyEqual(key, Key2))
                {
                    return new Some<TValue>(Value2);
                }
                if (IsKeyEqual(key, _key3))
                {
                    return new Some<TValue>(_value3);
                }

                return Option<TValue>.None;
            }

            public override IEnumerable<KeyValuePair<TKey, TValue>> ToEnumerable()
            {
                yield return new KeyValuePair<TKey, TValue>(Key1, Value1);
                yield return new KeyValuePair<TKey, TValue>(Key2, Value2);
                yield return new KeyValuePair<TKey, TValue>(_key3, _value3);
            }

            /// <summary>
            /// The first three checks replace an existing key, moving it to the front as Map2 does;
            /// only a fourth distinct key reaches the hash logic below.
            /// </summary>
            protected internal override HashMap<TKey, TValue> UpdateInternal(TKey key, TValue value, int hash, int level)
            {
                if (IsKeyEqual(key, Key1))
                {
                    return Create(key, value, Key2, Value2, _key3, _value3);
                }
                if (IsKeyEqual(key, Key2))
                {
                    return Create(key, value, Key1, Value1, _key3, _value3);
                }
                if (IsKeyEqual(key, _key3))
                {
                    return Create(key, value, Key1, Value1, Key2, Value2);
                }

                // From here hash holds the shifted value, which is what the existing keys' shifted
                // hashes are compared with.
                hash = hash >> level;
                var hash1 = GetHashCode(Key1);
                var hash2 = GetHashCode(Key2);
                var hash3 = GetHashCode(_key3);
                // When all four keys agree after shifting, the collision list keeps them, since
                // comparing hashes at this level cannot tell them apart.
                if (hash1 >> level == hash && hash2 >> level == hash && hash3 >> level == hash)
                {
                    return
                        new HashCollectionMap(
                            new KeyValuePair<TKey, TValue>[]
                            {
                                new KeyValuePair<TKey, TValue>(Key1, Value1), new KeyValuePair<TKey, TValue>(Key2, Value2),
                                new KeyValuePair<TKey, TValue>(_key3, _value3), new KeyValuePair<TKey, TValue>(key, value)
                            });
                }
                // Seeds the trie with the new entry using the already shifted hash, then reinserts
                // the three existing entries with their unshifted hashes and the same level.
                return
                    new HashTrieMap<TKey, TValue>(key, value, hash).UpdateInternal(Key1, Value1, hash1, level)
                        .UpdateInternal(Key2, Value2, hash2, level).UpdateInternal(_key3, _value3, hash3, level);
            }
        }
    }
}
