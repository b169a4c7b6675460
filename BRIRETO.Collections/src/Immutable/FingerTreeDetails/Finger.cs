/*
 * Holds an immutable finger-tree digit of one to four items, where Size is the sum of the items'
 * own Size values. Operations never change a case in place. Pushing steps One to Two to Three to
 * Four and popping steps back down. UpdateAt rebuilds the same case with one slot replaced, and
 * Map builds the same case over another item type. Four throws on any push and One throws on any
 * pop, so callers must move items elsewhere before reaching those limits. SeqLeft and SeqRight
 * walk the items from opposite ends.
 */
using System;
using System.Collections.Generic;

namespace BRIRETO.Collections.Immutable.FingerTreeDetails
{
	abstract class Finger<T> : FingerTreeItem where T : FingerTreeItem
	{
		//
		// Sequences
		//
		public abstract IEnumerable<T> SeqLeft { get; }

		public abstract IEnumerable<T> SeqRight { get; }

		//
		// Size
		//
		public int Size { get; }

		/// <summary>
		/// Private, so only the nested One to Four cases can derive from Finger and set Size.
		/// </summary>
		Finger(int Size)
		{
			this.Size = Size;
		}

		//
		// Mapic
		//
		public abstract Finger<B> Map<B>(Func<T, B> func) where B : FingerTreeItem;


		//
		// Cons/Snoc
		//
		public abstract Finger<T> PushLeft(T t);

		public abstract Finger<T> PushRight(T t);

		//
		// Head/Tail
		//
		public abstract T PeekLeft { get; }

		public abstract T PeekRight { get; }

		public abstract Finger<T> PopLeft();

		public abstract Finger<T> PopRight();

		//
		// Indexing
		//
		public abstract T GetAt(int indx);

		public abstract Finger<T> UpdateAt(int indx, T value);


		//
		// Cases
		//
		public class One : Finger<T>
		{
			public readonly T A;

			/// <summary>
			/// Size is the item's own Size, so a single Leaf gives 1.
			/// </summary>
			public One(T A) : base(A.Size)
			{
				this.A = A;
			}

			public override IEnumerable<T> SeqLeft
			{
				get
				{
					yield return A;
				}
			}

			public override IEnumerable<T> SeqRight
			{
				get
				{
					yield return A;
				}
			}

			public override Finger<T> PushLeft(T t) => new Two(t, A);

			public override Finger<T> PushRight(T t) => new Two(A, t);

			public override T PeekLeft => A;

			public override T PeekRight => A;

			/// <summary>
			/// There is no zero-item case, so removing the last item has to be handled by the
			/// caller rather than here.
			/// </summary>
			public override Finger<T> PopLeft() => throw new NotSupportedException();

			public override Finger<T> PopRight() => throw new NotSupportedException();

			/// <summary>
			/// The index is ignored, because a One has only one slot.
			/// </summary>
			public override T GetAt(int indx) => A;

			/// <summary>
			/// The index is ignored here as well; the single item is replaced whatever the index
			/// is.
			/// </summary>
			public override Finger<T> UpdateAt(int indx, T value) => new One(value);

			public override Finger<B> Map<B>(Func<T, B> func) =>
				new Finger<B>.One(func(A));

			public override string ToString() =>
				$"One({A})"; 
		}

		public class Two : Finger<T>
		{
			public readonly T A;
			public readonly T B;

			/// <summary>
			/// Size is computed once here; for example, two Leaf items give 2.
			/// </summary>
			public Two(T A, T B) : base(A.Size + B.Size)
			{
				this.A = A;
				this.B = B;
			}

			/// <summary>
			/// Inside Map&lt;B&gt; the name B means the type parameter, so the field has to be
			/// reached as this.B.
			/// </summary>
			public override Finger<B> Map<B>(Func<T, B> func) =>
				new Finger<B>.Two(func(A), func(this.B));


			public override IEnumerable<T> SeqLeft
			{
				get
				{
					yield return A;
					yield return B;
				}
			}

			public override IEnumerable<T> SeqRight
			{
				get
				{
					yield return B;
					yield return A;
				}
			}

			public override Finger<T> PushLeft(T t) => new Three(t, A, B);

			public override Finger<T> PushRight(T t) => new Three(A, B, t);

			public override T PeekRight => B;

			/// <summary>
			/// Drops A, keeping B as the new single item.
			/// </summary>
			public override Finger<T> PopLeft() => new One(B);

			public override Finger<T> PopRight() => new One(A);

			public override string ToString() =>
				$"Two({A},{B})";

			public override T PeekLeft => A;

			/// <summary>
			/// Indexes count item positions within this digit, not elements inside the items; any
			/// value other than 0 or 1 throws.
			/// </summary>
			public override T GetAt(int indx) =>
				indx == 0
				? A
				: indx == 1 
				? B
				: throw new IndexOutOfRangeException();

			public override Finger<T> UpdateAt(int indx, T value) =>
				indx == 0
				? new Two(value, B)
				: indx == 1
				? new Two(A, value)
				: throw new IndexOutOfRangeException();
		}

		public class Three : Finger<T>
		{
			public readonly T A;
			public readonly T B;
			public readonly T C;

			public Three(T A, T B, T C) : base(A.Size + B.Size + C.Size)
			{
				this.A = A;
				this.B = B;
				this.C = C;
			}

			public override Finger<B> Map<B>(Func<T, B> func) =>
				new Finger<B>.Three(func(A), func(this.B), func(C));

			public override IEnumerable<T> SeqLeft
			{
				get
				{
					yield return A;
					yield return B;
					yield return C;
				}
			}

			public override IEnumerable<T> SeqRight
			{
				get
				{
					yield return C;
					yield return B;
					yield return A;
				}
			}

			/// <summary>
			/// Growing from three items to Four is the last push a digit can take.
			/// </summary>
			public override Finger<T> PushLeft(T t) => new Four(t, A, B, C);

			public override Finger<T> PushRight(T t) => new Four(A, B, C, t);

			public override T PeekRight => C;

			public override Finger<T> PopLeft() => new Two(B, C);

			public override Finger<T> PopRight() => new Two(A, B);

			public override string ToString() =>
				$"Three({A},{B},{C})";

			public override T PeekLeft => A;

			public override T GetAt(int indx) =>
				indx == 0
				? A
				: indx == 1
				? B
				: indx == 2
				? C
				: throw new IndexOutOfRangeException();

			public override Finger<T> UpdateAt(int indx, T value) =>
				indx == 0
				? new Three(value, B, C)
				: indx == 1
				? new Three(A, value, C)
				: indx == 2
				? new Three(A, B, value)
				: throw new IndexOutOfRangeException();
		}

		public class Four : Finger<T>
		{
			public readonly T A;
			public readonly T B;
			public readonly T C;
			public readonly T D;

			public Four(T A, T B, T C, T D) : base(A.Size + B.Size + C.Size + D.Size)
			{
				this.A = A;
				this.B = B;
				this.C = C;
				this.D = D;
			}

			public override Finger<B> Map<B>(Func<T, B> func) =>
				new Finger<B>.Four(func(A), func(this.B), func(C), func(D));

			public override IEnumerable<T> SeqLeft
			{
				get
				{
					yield return A;
					yield return B;
					yield return C;
					yield return D;
				}
			}

			public override IEnumerable<T> SeqRight
			{
				get
				{
					yield return D;
					yield return C;
					yield return B;
					yield return A;
				}
			}

			/// <summary>
			/// Four is the largest case, so both pushes throw and the caller must split items off
			/// first.
			/// </summary>
			public override Finger<T> PushLeft(T t) =>
				throw new NotSupportedException();

			public override Finger<T> PushRight(T t) =>
				throw new NotSupportedException();

			public override T PeekRight => D;

			public override Finger<T> PopLeft() => new Three(B, C, D);

			public override Finger<T> PopRight() => new Three(A, B, C);

			public override string ToString() =>
				$"Four({A},{B},{C},{D})";

			public override T PeekLeft => A;

			public override T GetAt(int indx) =>
				indx == 0
				? A
				: indx == 1
				? B
				: indx == 2
				? C
				: indx == 3
				? D
				: throw new IndexOutOfRangeException();

			/// <summary>
			/// Rebuilds a Four with only the slot at the index swapped; indexes outside 0 to 3
			/// throw.
			/// </summary>
			public override Finger<T> UpdateAt(int indx, T value) =>
				indx == 0
				? new Four(value, B, C, D)
				: indx == 1
				? new Four(A, value, C, D)
				: indx == 2
				? new Four(A, B, value, D)
				: indx == 3
				? new Four(A, B, C, value)
				: throw new IndexOutOfRangeException();
		}
	}
}
