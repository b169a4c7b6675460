/*
 * Builds a tree from one item or from a sequence of items.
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
        public static FingerTree<T> Create(T item) =>
            new FingerTree<T>.Single(item);
        /// <summary>
        /// Pushes each item on the right in turn, so the enumeration order is kept, and an empty
        /// sequence returns Empty. Each push returns a new tree, which is why result is reassigned
        /// on every step.
        /// </summary>
        public static FingerTree<T> Create(IEnumerable<T> items) {
            FingerTree<T> result = Empty ;

            foreach (var item in items) {
                result = result.PushRight(item);
            }            
            return result;
        }
    }
}
