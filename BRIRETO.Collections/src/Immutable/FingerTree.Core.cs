/*
 * Defines an immutable double-ended sequence in which every push or pop returns a new tree and
 * leaves the receiver unchanged. The abstract members declare access at both ends, positional
 * access through internal descent helpers, and mapping. Two nested shapes handle the smallest
 * cases: the empty tree and the one-item tree. Pushing onto a one-item tree promotes it to the
 * multi-finger shape with an empty center, and popping moves back down through the same shapes.
 */
using BRIRETO.Collections.Immutable.FingerTreeDetails;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Collections.Immutable
{
    /// <summary>
    /// Source paper: Finger trees: a simple general-purpose data structure.
    /// </summary>
    public abstract partial class FingerTree<T> : IndexedSeq<T> where T : FingerTreeItem
    {
        /// <summary>
        /// These enumerate the items from the left end and from the right end, so SeqRight yields
        /// the same items in reverse order.
        /// </summary>
        public abstract IEnumerable<T> SeqLeft { get; }
        public abstract IEnumerable<T> SeqRight { get; }

        public abstract T PeekLeft { get; }
        public abstract T PeekRight { get; }
        /// <summary>
        /// Each push and pop returns a new tree and shares the rest of its structure. On an empty
        /// tree, peek and pop throw EmptyCollectionException.
        /// </summary>
        public abstract FingerTree<T> PushLeft(T t);
        public abstract FingerTree<T> PushRight(T t);
        public abstract FingerTree<T> PopLeft();
        public abstract FingerTree<T> PopRight();

        public abstract FingerTree<B> Map<B>(Func<T, B> func) where B : FingerTreeItem;

        /// <summary>
        /// This shared empty tree is where building starts, and pushing onto it yields a one-item
        /// tree.
        /// </summary>
        public static FingerTree<T> Empty = new EmptyImpl();

        class EmptyImpl : FingerTree<T>
        {
            public override bool IsEmpty => true;
            public override int Count => 0;
            /// <summary>
            /// An empty tree has no positions, so every index is out of range.
            /// </summary>
            internal override void _ApplyAt(int indx, Action<Finger<T>,int> assign) => throw new IndexOutOfRangeException();
            internal override FingerTree<T> _UpdateAt(int indx, Func<Finger<T>,int, Finger<T>> assign) => throw new IndexOutOfRangeException();
            /// <summary>
            /// Returns -1 without calling the comparer, which is the same result a one-item tree
            /// gives when its item lies to the left of the target.
            /// </summary>
            public override int BinarySearch(Func<T, int> lessThan) => -1;

            public override IEnumerable<T> SeqLeft { get { yield break; } }
            public override IEnumerable<T> SeqRight { get { yield break; } }

            public override T PeekLeft => throw new EmptyCollectionException();
            public override T PeekRight => throw new EmptyCollectionException();
            public override FingerTree<T> PushLeft(T t) => new Single(t);
            public override FingerTree<T> PushRight(T t) => new Single(t);
            public override FingerTree<T> PopLeft() => throw new EmptyCollectionException();
            public override FingerTree<T> PopRight() => throw new EmptyCollectionException();

            public override FingerTree<B> Map<B>(Func<T, B> func) => FingerTree<B>.Empty;

            public override string ToString() => "Empty";
        }

        /// <summary>
        /// Holds exactly one item, and Count reports that item's Size rather than 1.
        /// </summary>
        class Single : FingerTree<T>
        {
            public readonly T A;
            public Single(T A) => this.A = A;
            public override bool IsEmpty => false;
            public override int Count => A.Size;

            public override T this[int indx] => indx == 0 ? A : throw new IndexOutOfRangeException();
            public override FingerTree<T> UpdateAt(int indx, T value) => indx == 0 ? new Single(value) : throw new IndexOutOfRangeException();

            public override int BinarySearch(Func<T, int> comparer) {
                var cmp = comparer(A);
                if (cmp < 0) return -1;      // left of target
                else if (cmp == 0) return 0; // on
                else return -2;              // right
            }

            /// <summary>
            /// Not reached from the indexer or UpdateAt, because Single overrides both. It is also
            /// not reached from a Multi, which reads a one-item center's finger directly.
            /// </summary>
            internal override void _ApplyAt(int indx, Action<Finger<T>, int> assign) => throw new NotSupportedException();
            internal override FingerTree<T> _UpdateAt(int indx, Func<Finger<T>, int, Finger<T>> assign) => throw new NotSupportedException();

            public override IEnumerable<T> SeqLeft { get { yield return A; } }
            public override IEnumerable<T> SeqRight { get { yield return A; } }

            public override T PeekLeft => A;
            public override T PeekRight => A;
            /// <summary>
            /// Growing past one item gives two One fingers around an empty center. Item order is
            /// kept, so t comes first here and last in PushRight.
            /// </summary>
            public override FingerTree<T> PushLeft(T t) => new Multi(new Finger<T>.One(t), new Finger<T>.One(A));
            public override FingerTree<T> PushRight(T t) => new Multi(new Finger<T>.One(A), new Finger<T>.One(t));
            public override FingerTree<T> PopLeft() => Empty;
            public override FingerTree<T> PopRight() => Empty;

            public override FingerTree<B> Map<B>(Func<T, B> func) => new FingerTree<B>.Single(func(A));

            public override string ToString() => $"Single({A})";
        }
    }
}
