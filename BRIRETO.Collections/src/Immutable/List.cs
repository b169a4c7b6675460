/*
 * Implements an immutable singly linked list with two private subclasses: a node that holds a head
 * and a tail, and one shared empty terminator whose Head throws. Create and Prepend only allocate
 * new nodes that point at existing lists, so a tail is shared by every list built on it. Map and
 * enumeration walk node by node until they reach the empty list.
 */
using System.Linq;
using System.Collections.Generic;

namespace BRIRETO.Collections.Immutable
{
    public abstract class List<T> : LinearSeq<T>
    {
        private sealed class ListImpl : List<T>
        {
            public ListImpl(T single)
            {
                Head = single;
                Tail = List<T>.Empty;
            }

            public ListImpl(T head, List<T> tail)
            {
                Head = head;
                Tail = tail;
            }

            public override T Head { get; }

            public sealed override List<T> Tail { get; }

            public override bool IsEmpty => false;

            public override List<B> Map<B>(System.Func<T, B> func)
            {
                // Maps each node in order while walking to the empty list, then builds the result
                // from the last mapped value back to the first.
                var mapped = new System.Collections.Generic.List<B>();
                List<T> lst = this;
                while (!lst.IsEmpty)
                {
                    mapped.Add(func(lst.Head));
                    lst = lst.Tail;
                }
                var result = List<B>.Empty;
                for (int i = mapped.Count - 1; i >= 0; i--)
                    result = List<B>.Create(mapped[i], result);
                return result;
            }
        }

        private sealed class EmptyList : List<T>
        {
            /// <summary>
            /// Callers must check IsEmpty before reading Head, as ToEnumerable does.
            /// </summary>
            public override T Head => throw new EmptyCollectionException();

            public sealed override List<T> Tail => List<T>.Empty;

            public override bool IsEmpty => true;
            public override int Count => 0;

            public override List<B> Map<B>(System.Func<T, B> func)
            {
                return List<B>.Empty;
            }
        }
        
        /// <summary>
        /// One shared instance ends every list.
        /// </summary>
        public static readonly List<T> Empty = new EmptyList();

        protected List()
        {
        }
        
        public static List<T> Create(T single)
        {
            return new ListImpl(single);
        }
        
        public static List<T> Create(T head, List<T> tail)
        {
            return new ListImpl(head, tail);
        }

        public static List<T> Create(IEnumerable<T> items)
        {
            return Empty.Prepend(items);
        }

        public abstract List<T> Tail { get; }
        public abstract List<B> Map<B>(System.Func<T, B> func);
        
        public List<T> Prepend(T item)
        {
            return new ListImpl(item, this);
        }

        public List<T> Prepend(IEnumerable<T> items)
        {
            var lst = this;
            // Reversing first keeps the input order: for [1,2,3] it prepends 3, then 2, then 1,
            // which gives 1,2,3 followed by this list.
            foreach (var item in items.Reverse())
                lst = lst.Prepend(item);
            return lst;
        } 

        public override LinearSeq<T> GetTail()
            => Tail;

        public override IEnumerable<T> ToEnumerable()
        {
            var lst = this;
            // The loop stops at the empty list, so the throwing Head is never read.
            while (!lst.IsEmpty)
            {
                yield return lst.Head;
                lst = lst.Tail;
            }
        }

        public override List<T> ToList()
        {
            return this;
        }
    }
}
