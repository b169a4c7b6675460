/*
 * Implements an immutable indexed sequence stored as a head chunk, a body that is itself a Vector
 * of chunks, and a tail chunk, each chunk holding at most 32 items. Appends fill the tail and move
 * it into the body once full, and prepends fill the head and move it to the front of the body once
 * full. Indexing and UpdateAt subtract the head length and then treat the body as fixed 32-item
 * blocks, so that arithmetic depends on every body chunk being full. Create returns the shared
 * EmptyVector for empty input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Collections.Immutable
{
	public abstract class Vector<T> : IndexedSeq<T>
	{
		const int _chunkSize = 32;

		/// <summary>
		/// One shared instance stands for every empty vector of this element type.
		/// </summary>
		public static readonly Vector<T> Empty = new EmptyVector();

		class EmptyVector : Vector<T>
		{
			public override int Count => 0;

			public override T this[int indx] => throw new IndexOutOfRangeException();

			public override int IndexOf(T value) => -1;

			public override Vector<T> UpdateAt(int indx, T item) => throw new IndexOutOfRangeException();

			public override Vector<T> Append(IEnumerable<T> items) => Create(items);

			public override Vector<T> Prepend(IEnumerable<T> items) => Create(items);

			/// <summary>
			/// The function is never called, since there are no items to map.
			/// </summary>
			public override Vector<B> Map<B>(Func<T, B> mapFunc) => Vector<B>.Empty;

			public override IEnumerable<T> ToEnumerable()
			{
				yield break;
			}
		}


		/// <summary>
		/// Append items to the collection
		/// </summary>
		public abstract Vector<T> Append(IEnumerable<T> items);

		/// <summary>
		/// Prepend items to the collection 
		/// </summary>
		public abstract Vector<T> Prepend(IEnumerable<T> items);

		/// <summary>
		/// Updates an item at the specified index
		/// </summary>
		public abstract Vector<T> UpdateAt(int indx, T item);

		public abstract Vector<B> Map<B>(Func<T, B> mapFunc);

		/// <summary>
		/// Fills a fresh implementation and swaps an empty result for the shared Empty, so empty
		/// vectors compare by reference.
		/// </summary>
		public static Vector<T> Create(IEnumerable<T> items)
		{
			var vect = new VectorImpl().Append(items);
			return vect.IsEmpty ? Empty : vect;
		}

		public static Vector<T> Create(T item) => new VectorImpl(item);

		public Vector<T> Append(T item) => Append(ObjectExtensions.Yield(item));

		public Vector<T> Prepend(T item) => Prepend(ObjectExtensions.Yield(item));

		public override Vector<T> ToVector() => this;

		class VectorImpl : Vector<T>
		{
			class Finger
			{
				public static readonly Finger Empty = new Finger();

				readonly T[] _data;

				public int Length => _data.Length;

				public Finger()
				{
					_data = new T[0];
				}

				public Finger(T single)
				{
					_data = new[] { single };
				}

				public Finger(T[] items)
				{
					_data = items;
				}

				public static IEnumerable<Finger> Split(IEnumerator<T> enumerator)
				{
					Finger next = null;
					while (next == null || next.Length > 0)
					{
						next = Empty.Append(enumerator);
						if (next.Length > 0)
							yield return next;
					}
				}

				public bool IsFull => _data.Length == _chunkSize;

				public bool IsEmpty => _data.Length == 0;

				/// <summary>
				/// The enumerator must already be positioned on an item, because Current is read
				/// before moving. It advances only between items, so when the chunk fills it is
				/// left on the last stored item and the caller must call MoveNext before the next
				/// Append.
				/// </summary>
				public Finger Append(IEnumerator<T> enumerator)
				{
					if (IsFull)
						return this;

					var arr = new T[_chunkSize]; // pre-allocate
					System.Array.Copy(_data, arr, Length);
					int i = Length;
					for (; i < _chunkSize; i++)
					{
						arr[i] = enumerator.Current;
						// For example, at Length 30 with the enumerator on x and no more items: x
						// goes to slot 30, MoveNext fails, i becomes 31, and the array is trimmed
						// to 31.
						if (i < _chunkSize - 1 && !enumerator.MoveNext())
						{
							i++;
							break;
						}
					}
					if (i < _chunkSize)
					{
						System.Array.Resize(ref arr, i);
					}
					return new Finger(arr);
				}

				/// <summary>
				/// Puts up to the free number of items in front of the existing data, keeping their
				/// order. For example, at Length 30 with items a and b, free is 2, so a and b fill
				/// slots 0 and 1, the old data is copied from slot 2, and the result is full at 32.
				/// </summary>
				internal Finger Prepend(IEnumerator<T> enumerator)
				{
					if (IsFull)
						return this;

					var arr = new T[_chunkSize]; // pre-allocate
					int i = 0;
					var free = _chunkSize - Length;
					for (; i < free; i++)
					{
						arr[i] = enumerator.Current;
						if (i < free - 1 && !enumerator.MoveNext())
						{
							i++;
							break;
						}
					}
					System.Array.Copy(_data, 0, arr, i, Length);
					var size = Length + i;
					if (size < _chunkSize)
					{
						System.Array.Resize(ref arr, size);
					}
					return new Finger(arr);
				}

				/// <summary>
				/// Copies the array so the original chunk stays unchanged; an index past Length
				/// throws from the array.
				/// </summary>
				internal Finger UpdateAt(int indx, T item)
				{
					var data = new T[Length];
					System.Array.Copy(_data, data, Length);
					data[indx] = item;
					return new Finger(data);
				}

				public T this[int indx] => _data[indx];

				internal IEnumerable<T> ToEnumerable() => _data;
			}

			readonly Finger _head;
			readonly Vector<Finger> _body;
			readonly Finger _tail;
			/// <summary>
			/// Caches the computed Count; -1 means it has not been computed yet. Since the fields
			/// never change, the cached value stays valid.
			/// </summary>
			int _count = -1;

			public VectorImpl()
			{
				_head = Finger.Empty;
				_body = Vector<Finger>.Empty;
				_tail = Finger.Empty;
			}

			public VectorImpl(T single)
			{
				_head = new Finger(single);
				_body = Vector<Finger>.Empty;
				_tail = Finger.Empty;
			}

			VectorImpl(Finger Head, Vector<Finger> Body, Finger Tail)
			{
				_head = Head;
				_body = Body;
				_tail = Tail;
			}

			public override bool IsEmpty => _head.IsEmpty && _body.IsEmpty && _tail.IsEmpty;

			/// <summary>
			/// For example, with a head of 3, a body of 2 chunks and a tail of 5, index 70 becomes
			/// 67 after the head, is not below 64, and so reads tail[3]; index 40 becomes 37 and
			/// reads body[1][5].
			/// </summary>
			public override T this[int indx] =>
				indx < _head.Length 
				? _head[indx] 
				: (indx -= _head.Length) < (_body.Count * _chunkSize)
				   ? _body[indx / _chunkSize][indx % _chunkSize] 
				   : _tail[indx - _body.Count * _chunkSize];

			public override int Count
			{
				get
				{
					if (_count > -1)
						return _count;

					// The body is counted as full chunks of 32 rather than by summing lengths.
					var size = _head.Length + _tail.Length;
					if (!_body.IsEmpty)
						size += _body.Count * _chunkSize;

					_count = size;
					return size;
				}
			}

			/// <summary>
			/// Uses the same head, body and tail split as the indexer. Only the chunk that is
			/// touched is copied, and the others are shared with the original.
			/// </summary>
			public override Vector<T> UpdateAt(int indx, T item)
			{
				if (indx < _head.Length)
					return new VectorImpl(_head.UpdateAt(indx, item), _body, _tail);

				indx -= _head.Length;
				var ntail = indx - _body.Count * _chunkSize;
				// A non-negative remainder after the body blocks means the index falls in the
				// tail.
				if (ntail > -1)
					return new VectorImpl(_head, _body, _tail.UpdateAt(ntail, item));

				var fingerIndx = indx / _chunkSize;
				var finger = _body[fingerIndx];
				finger = finger.UpdateAt(indx % _chunkSize, item);
				return new VectorImpl(_head, _body.UpdateAt(fingerIndx, finger), _tail);
			}

			/// <summary>
			/// Fills the tail until it is full, and while items remain it moves the full tail into
			/// the body and starts a new one. For example, with a tail of 31 and 40 new items, item
			/// 1 fills the tail; items 2 to 33 fill a second tail after the first goes to the body;
			/// items 34 to 40 are left in a tail of 7.
			/// </summary>
			public override Vector<T> Append(IEnumerable<T> items)
			{
				var enumerator = items.GetEnumerator();
				if (enumerator.MoveNext())
				{
					var tail = _tail;
					var body = _body;
					do
					{
						if (tail.IsFull)
						{
							body = body.Append(tail);
							tail = Finger.Empty;
						}
						tail = tail.Append(enumerator);
					} while( tail.IsFull && enumerator.MoveNext());
					return new VectorImpl(_head, body, tail);
				}
				return this;
			}

			/// <summary>
			/// Works from the end of the input, so the last items go next to the existing head
			/// first and the order is kept. For example, with a head of 30 and 5 items, items 3 and
			/// 4 complete the head, which then moves to the body, and items 0 to 2 start the new
			/// head.
			/// </summary>
			public override Vector<T> Prepend(IEnumerable<T> items)
			{
				var arr = items.ToArray();
				if (arr.Length > 0)
				{
					var head = _head;
					var body = _body;
					var end = arr.Length;
					do
					{
						if (head.IsFull)
						{
							body = body.Prepend(head);
							head = Finger.Empty;
						}
						var take = Math.Min(_chunkSize - head.Length, end);
						// Feeds exactly take items to Finger.Prepend, and MoveNext positions the
						// enumerator on the first one, as Prepend requires.
						var enumerator = arr.Skip(end - take).Take(take).GetEnumerator();
						enumerator.MoveNext();
						head = head.Prepend(enumerator);
						end -= take;
					} while (end > 0);
					return new VectorImpl(head, body, _tail);
				}
				return this;
			}

			/// <summary>
			/// Yields head, then every body chunk in order, then tail.
			/// </summary>
			public override IEnumerable<T> ToEnumerable() =>
				_head.ToEnumerable().Concat(
				_body.SelectMany(x => x.ToEnumerable()).Concat(
				_tail.ToEnumerable()));

			/// <summary>
			/// Builds a new vector through Create, so the result is chunked from scratch rather
			/// than sharing the original structure.
			/// </summary>
			public override Vector<B> Map<B>(Func<T, B> mapFunc) => Vector<B>.Create(ToEnumerable().Select(mapFunc));
		}
	}
}
