/*
 * Keeps one side's transactions for a business day in the order set by the supplied comparer, and
 * maintains the pairs they form with the opposite side. Inserting or removing an entry first
 * discards the pairs of every entry from that position onward that reach this day or later, since
 * pairing follows list order. Zip walks this list against the opposite list to form new pairs. The
 * session uses the removal helpers to drop pairs that cross into earlier or later days.
 */
using BRIRETO.Domain.FuturesPairer.DataClasses;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Domain.FuturesPairer.StandardAlgorithm
{
    public class TransactionList : IEnumerable<Transaction>, IEquatable<TransactionList>
    {
        private readonly IComparer<Transaction> _comparer;
        private readonly DateTime _businessDay;

        private readonly List<Transaction> _list = new List<Transaction>();

        public TransactionList(DateTime businessDay, IComparer<Transaction> comparer)
        {
            _businessDay = businessDay;
            _comparer = comparer;
        }

        public TransactionList(DateTime businessDay, IComparer<Transaction> comparer, IEnumerable<Transaction> transactions) : this(businessDay, comparer)
        {
            AddRange(transactions);
        }

        /// <summary>
        /// Valid only while _list stays sorted by _comparer; a negative result is the bitwise
        /// complement of the insertion point.
        /// </summary>
        private int BinarySearch(Transaction transaction)
        {
            return _list.BinarySearch(transaction, _comparer);
        }

        private List<Pair> DiscardPairs(int index)
        {
            if (index >= _list.Count)
            {
                return new List<Pair>();
            }
            // Entries before index keep their pairs; from index on, only pairs whose later day is
            // on or after this list's day are discarded.
            return _list.Skip(index).SelectMany(transaction => transaction.DiscardPairs(pair => _businessDay <= pair.LatestBusinessDate)).ToList();
        }

        public List<Pair> Add(Transaction transaction)
        {
            var position = BinarySearch(transaction);
            if (position < 0)
            {
                // Not found: the complement gives the insertion index that keeps the list sorted,
                // e.g. -3 becomes 2.
                position = ~position;
                var removedPairs = DiscardPairs(position);
                _list.Insert(position, transaction);
                return removedPairs;
            }
            // An entry the comparer ranks equal is already present, so nothing is inserted or
            // discarded and null is returned.
            return null;
        }

        public List<Pair> Remove(Transaction transaction)
        {
            var position = BinarySearch(transaction);
            if (position < 0)
            {
                // Falls back to a linear search when the comparer does not locate the entry.
                position = _list.IndexOf(transaction);
            }
            if (position >= 0)
            {
                var removedPairs = DiscardPairs(position);
                _list.RemoveAt(position);
                return removedPairs;
            }
            return null;
        }

        public IEnumerable<Pair> Zip(TransactionList opposite)
        {
            return _list.Zip(
                opposite._list,
                (left, right) =>
                {
                    // Left has nothing left to pair: advance it, and advance right too if it is
                    // also used up.
                    if (left.UnpairedQty == 0)
                    {
                        return new ZipResult<Pair> { Result = null, ShiftLeft = true, ShiftRight = right.UnpairedQty == 0 };
                    }
                    if (right.UnpairedQty == 0)
                    {
                        return new ZipResult<Pair> { Result = null, ShiftLeft = false, ShiftRight = true };
                    }

                    var pair = left.PairWith(right);
                    // Flags are read after PairWith, so only a side left with no unpaired quantity
                    // is advanced.
                    return new ZipResult<Pair> { Result = pair, ShiftLeft = left.UnpairedQty == 0, ShiftRight = right.UnpairedQty == 0 };
                }
                );
        }

        public IEnumerable<Transaction> UnpairedTransactions
        {
            get
            {
                // Yields lazily from the end of the list toward the start.
                for (var i = _list.Count - 1; i >= 0; i--)
                {
                    var transaction = _list[i];
                    if (transaction.UnpairedQty != 0)
                    {
                        yield return transaction;
                    }
                }
            }
        }

        internal IEnumerable<Pair> RemovePastSessionTransactions()
        {
            for (var i = _list.Count - 1; i >= 0; i--)
            {
                var transaction = _list[i];
                // Only the trailing run of transactions dated before this list's day is removed;
                // the scan stops at the first one, counting from the end, that is not earlier.
                if (!(transaction.BusinessDay < _businessDay))
                {
                    break;
                }

                _list.RemoveAt(i);
                // Discards only pairs that join an earlier-day transaction with one dated on this
                // list's day; as an iterator, nothing is removed until the caller enumerates it.
                foreach (var pair in transaction.DiscardPairs(x => (x.SellTransaction.BusinessDay < _businessDay && x.BuyTransaction.BusinessDay == _businessDay)
                    || (x.BuyTransaction.BusinessDay < _businessDay && x.SellTransaction.BusinessDay == _businessDay)))
                {
                    yield return pair;
                }
            }
        }

        internal List<Pair> DiscardNextSessionPairs()
        {
            var removedPairs = new List<Pair>();
            for (var i = _list.Count - 1; i >= 0; i--)
            {
                var transaction = _list[i];
                if (transaction.HasPairedWithNextSession)
                {
                    // Keeps pairs dated on or before this day and discards those whose later side
                    // falls after it.
                    removedPairs.AddRange(transaction.DiscardPairs(x => _businessDay < x.LatestBusinessDate));
                }
            }
            return removedPairs;
        }

        public IEnumerator<Transaction> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        public bool Equals(TransactionList other)
        {
            if (_businessDay != other._businessDay || _list.Count != other._list.Count)
            {
                return false;
            }
            for (var i = 0; i < _list.Count; i++)
            {
                var a = _list[i];
                var b = other._list[i];
                // Equal means same day and, position by position, comparer-equal entries on the
                // same side with the same unpaired quantity.
                if (_comparer.Compare(a, b) != 0 || a.IsBuy != b.IsBuy || a.UnpairedQty != b.UnpairedQty)
                {
                    return false;
                }
            }
            return true;
        }

        public int IndexOf(Transaction transaction)
        {
            return _list.IndexOf(transaction);
        }

        internal void AddRange(IEnumerable<Transaction> fromPrevSession)
        {
            _list.AddRange(fromPrevSession);
            // The whole list is re-sorted after appending so BinarySearch stays valid.
            _list.Sort(_comparer);
        }
    }
}
