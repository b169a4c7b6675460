/*
 * Implements a bitmap-indexed trie node for an immutable hash map. Each level uses five bits of
 * the hash to pick one of 32 slots. _bitmap marks which slots are occupied, and _elems stores only
 * those children, packed in slot order. Lookups and updates turn a slot into its packed position
 * by counting the bits set below it, then recurse into that child with level raised by five.
 * Updates copy the array and return a new node, leaving the original unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanguageExt;

namespace BRIRETO.Collections.Immutable
{
	class HashTrieMap<TKey, TValue> : HashMap<TKey, TValue>
	{
		readonly int _bitmap;
		readonly HashMap<TKey, TValue>[] _elems;

		HashTrieMap(HashMap<TKey, TValue>[] elems, int bitmap)
		{
			if (elems == null)
				throw new ArgumentNullException("elems");

			_elems = elems;
			_bitmap = bitmap;
		}

		internal HashTrieMap(TKey key, TValue value, int hash)
		{
			// Only the low five bits choose the slot; for example, hash 37 gives slot 37 & 31 = 5
			// and bitmap 1 << 5 = 32.
			_bitmap = 1 << (hash & 0x1f);
			_elems = new HashMap<TKey, TValue>[1];
			_elems[0] = Create(key, value);
		}

		public override bool IsEmpty => _elems.Length == 0;

		protected internal override Option<TValue> GetInternal(TKey key, int hash, int level)
		{
			int index = (hash >> level) & 0x1f;
			// A bitmap of -1 has all 32 bits set, so the slot number is already the array position
			// and no bit count is needed.
			if (_bitmap != -1)
			{
				int mask = 1 << index;
				if ((_bitmap & mask) == 0)
				{
					return Option<TValue>.None;
				}
				// Packed position is the number of occupied slots below this one; for example,
				// bitmap 0b1011 and slot 3 give mask 8, and bits below are 0b011, so the position
				// is 2.
				index = GetBitCount((uint)(_bitmap & (mask - 1)));
			}
			return _elems[index].GetInternal(key, hash, level + 5);
		}

		protected internal override HashMap<TKey, TValue> UpdateInternal(TKey key, TValue value, int hash, int level)
		{
			int index;
			HashMap<TKey, TValue>[] newElems;

			index = (hash >> level) & 0x1f;
			if (_bitmap != -1) // the 'full' case requires a continuous array of HashTries for all 32 levels
			{
				int mask = 1 << index;
				index = GetBitCount((uint)(_bitmap & (mask - 1)));
				// The new child is inserted at its packed position, and the later entries shift
				// right by one so that slot order is kept.
				if ((_bitmap & mask) == 0) // no hash matching at this level, adding a new trie
				{
					newElems = new HashMap<TKey, TValue>[_elems.Length + 1];
					if (index > 0)
						Array.Copy(_elems, 0, newElems, 0, index);

					newElems[index] = Create(key, value);
					if (index < _elems.Length)
						Array.Copy(_elems, index, newElems, index + 1, _elems.Length - index);

					return new HashTrieMap<TKey, TValue>(newElems, _bitmap | mask);
				}
			}
			// there is already something in this slot, so we recurse down
			newElems = new HashMap<TKey, TValue>[_elems.Length];
			Array.Copy(_elems, newElems, _elems.Length);
			newElems[index] = newElems[index].UpdateInternal(key, value, hash, level + 5);
			return new HashTrieMap<TKey, TValue>(newElems, _bitmap);
		}

		public override IEnumerable<KeyValuePair<TKey, TValue>> ToEnumerable()
		{
			// Pairs come out in slot order of the hash bits, not in insertion order.
			return _elems.SelectMany(x => x.ToEnumerable());
		}
	}
}
