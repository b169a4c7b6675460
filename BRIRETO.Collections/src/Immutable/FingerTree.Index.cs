/*
 * Adds positional reading and replacement on top of the abstract descent helpers. The indexer
 * collects the item through an assigner callback. UpdateAt passes an updater that returns a
 * replaced finger, so only the path to that position is rebuilt.
 */
using BRIRETO.Collections.Immutable.FingerTreeDetails;
using System;
using System.Collections.Generic;

namespace BRIRETO.Collections.Immutable
{
    public abstract partial class FingerTree<T> : IndexedSeq<T>
    {
        public override IEnumerable<T> ToEnumerable() => SeqLeft;

        internal abstract void _ApplyAt(int indx, Action<Finger<T>, int> assigner);
        internal abstract FingerTree<T> _UpdateAt(int indx, Func<Finger<T>,int,Finger<T>> updater);

        public override T this[int indx] {
            get {
                if (indx >= Count) {
                    throw new IndexOutOfRangeException();
                }

                // _ApplyAt returns nothing, so the callback stores the found item in this captured
                // local.
                T result = default;
                _ApplyAt(indx, (finger, n) => { result = finger.GetAt(n); });
                return result;
            }
        }

        public virtual FingerTree<T> UpdateAt(int indx, T value) =>
            _UpdateAt(indx, (finger, n) => finger.UpdateAt(n, value));

    }
}
