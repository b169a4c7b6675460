/*
 * Models one futures fill and the Pair objects that link it to its counterparts. Quantity is
 * signed, so a positive value is a buy. The unpaired amount is the absolute quantity minus the
 * quantities of active (not discarded) pairs and minus HiddenPairedQty. PairWith puts one shared
 * Pair into the lists of both transactions, while Unpair and ClearPairs touch only this side.
 * Equality uses Id alone, so clones and bust copies equal the original.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using BRIRETO.Domain.FuturesPairer.BasicAlgorithm;

namespace BRIRETO.Domain.FuturesPairer.DataClasses
{
    public sealed class Transaction

    {
        private readonly DateTime _businessDay;
        private readonly DateTime _fillDateTime;
        /// <summary>
        /// Unlike the other fields, _price is mutable; StorePrice and RestorePrice swap it with
        /// _backupPrice.
        /// </summary>
        private decimal _price;
        private decimal _backupPrice;
        private readonly int _accountId;
        private readonly int _id;
        private readonly long _quantity;
        private readonly int _contractID;
        private readonly decimal _contractSize;
        private readonly int _currencyID;
        private readonly int _orderId;
        /// <summary>
        /// Holds discarded pairs too; ActivePairs filters them out for every quantity and pairing
        /// query.
        /// </summary>
        private readonly List<Pair> _pairs = new List<Pair>(1);
        [SuppressMessage("Microsoft.Reliability",
                         "CA2214:DoNotCallOverridableMethodsInConstructors")]
        internal Transaction(int id)
        {
            _id = id;
            IsBust = true;
        }
        /// <summary>
        /// Keeps the original's HiddenPairedQty, but the copy starts with an empty pair list.
        /// </summary>
        internal Transaction(Transaction original,
                             bool bust)
            : this(original, bust, original.HiddenPairedQty)
        {

        }
        /// <summary>
        /// Copies the current Price, so a price set by StorePrice becomes both the price and the
        /// backup of the copy.
        /// </summary>
        internal Transaction(Transaction original,
                             bool bust,
                             long hiddenPairedQty)

            : this(original.Id,
                   original.AccountId,
                   original.OrderId,
                   original.ExecutionDateTime,
                   original.ContractId,
                   original.Quantity,
                   original.Price,
                   original.BusinessDay,
                   original.ContractSize,
                   original.CurrencyID,
                   hiddenPairedQty)
        {
            // Runs after the chained constructor has set IsBust to false, so the value passed here
            // wins.
            IsBust = bust;
        }
        /// <summary>
        /// HiddenPairedQty starts at zero.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability",
                         "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public Transaction(int id,
                           int accountId,
                           int orderId,
                           DateTime tradeDate,
                           int contractID,
                           long quantity,
                           decimal price,
                           DateTime businessDay,
                           decimal contractSize,
                           int currencyID)
            : this(id,
                   accountId,
                   orderId,
                   tradeDate,
                   contractID,
                   quantity,
                   price,
                   businessDay,
                   contractSize,
                   currencyID,
                   0L)
        {

        }
        /// <summary>
        /// Each other constructor except the Id-only one reaches this one.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability",
                         "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public Transaction(int id,
                           int accountId,
                           int orderId,
                           DateTime tradeDate,
                           int contractID,
                           long quantity,
                           decimal price,
                           DateTime businessDay,
                           decimal contractSize,
                           int currencyID,
                           long hiddenPairedQty)
        {
            _accountId = accountId;
            _orderId = orderId;
            _fillDateTime = tradeDate;
            _contractID = contractID;
            _quantity = quantity;
            _price = price;
            // With the backup equal to the price, RestorePrice before any StorePrice returns the
            // same price.
            _backupPrice = price;
            _id = id;
            _contractSize = contractSize;
            // Only the date part is kept, so IsSameSession and PositionKey compare whole days.
            _businessDay = businessDay.Date;
            _currencyID = currencyID;
            IsBust = false;
            HiddenPairedQty = hiddenPairedQty;
        }
        public long HiddenPairedQty
        {
            get;
            internal set;
        }

        /// <summary>
        /// Unpaired quantity. Result is always positive.
        /// </summary>
        public long UnpairedQty
        {
            // Example: Quantity -10, active pairs of 3 and 2, HiddenPairedQty 1 gives 10 - 5 - 1 =
            // 4.
            get { return Math.Abs(Quantity) - ActivePairs.Sum(x => x.Quantity) - HiddenPairedQty; }
        }

        /// <summary>
        /// Unpaired quantity \w sign.
        /// </summary>
        public long UnpairedQtySigned
        {
            get
            {
                // Takes the sign of Quantity, so -10 with 4 unpaired gives -4, and a zero Quantity
                // gives 0.
                return UnpairedQty * Math.Sign(Quantity);
            }
        }

        /// <summary>
        /// Special transaction instance signifies a bust.
        /// </summary>
        public bool IsBust { get; }

        public PositionKey PositionKey
        {
            // A new PositionKey is built on each read.
            get { return new PositionKey(AccountId, ContractId, BusinessDay); }
        }

        private IEnumerable<Pair> ActivePairs
        {
            get { return _pairs.Where(x => !x.Discarded); }
        }
        public static Transaction CreateBustTransaction(int id)
        {
            return new Transaction(id);
        }
        internal bool IsSameSession(DateTime timestamp)
        {
            return timestamp.Date == BusinessDay;
        }

        public override bool Equals(object obj)
        {
            var trf = obj as Transaction;
            return (trf != null) && (Id == trf.Id);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
        /// <summary>
        /// Matches only active pairs and materialises them into a list before Discard is called on
        /// each, so the caller gets every pair that matched; the pairs stay in _pairs.
        /// </summary>
        internal List<Pair> DiscardPairs(Func<Pair, bool> condition)
        {
            var result = ActivePairs.Where(condition).ToList();
            foreach (var pair in result)
            {
                pair.Discard();
            }
            return result;
        }
        public bool HasPairedWithNextSession
        {
            get
            {
                // This transaction also passes through the condition, but its own day is never
                // later than itself, so only a counterpart from a later business day makes this
                // true.
                return HasPairedWith(x => BusinessDay < x.BusinessDay);
            }
        }
        public bool HasPairedWith(Predicate<Transaction> condition)
        {
            // Tests both sides of each active pair, this transaction included.
            return ActivePairs.Any(x => condition(x.BuyTransaction) ||
                                 condition((x.SellTransaction)));
        }

        /// <summary>
        /// This transaction goes into the Pair as the first argument and the sold one as the
        /// second, and the same Pair object is added to both pair lists.
        /// </summary>
        public Pair PairWith(Transaction sold)
        {
            var pair = new Pair(this, sold);
            _pairs.Add(pair);
            sold._pairs.Add(pair);
            return pair;
        }

        internal void Unpair(Pair pair)
        {
            // Removes the pair from this side only; the counterpart's list still holds it.
            _pairs.Remove(pair);
        }

        public override string ToString()
        {
            // BusinessDay is printed as a short date in the current culture.
            return string.Format("Id={0},Quantity={1},BusinessDay={2},Price={3},Datetime={4},AccountID={5},Contract={6}", _id, _quantity, BusinessDayString, _price, _fillDateTime, _accountId, _contractID);
        }
        public long AbsoluteQuantity { [DebuggerHidden] get { return Math.Abs(_quantity); } }
        public int AccountId { [DebuggerHidden] get { return _accountId; } }
        /// <summary>
        /// A zero quantity counts as a sell.
        /// </summary>
        public ActionType Action { [DebuggerHidden] get { return _quantity > 0 ? ActionType.Buy : ActionType.Sell; } }
        public string ActionString { [DebuggerHidden] get { return Action.ToString(); } }
        public DateTime BusinessDay { [DebuggerHidden] get { return _businessDay; } }
        public string BusinessDayString { [DebuggerHidden] get { return _businessDay.ToString("d"); } }
        public int ContractId { [DebuggerHidden] get { return _contractID; } }
        public decimal ContractSize { [DebuggerHidden] get { return _contractSize; } }
        public int CurrencyID { [DebuggerHidden] get { return _currencyID; } }
        public DateTime ExecutionDateTime { [DebuggerHidden] get { return _fillDateTime; } }
        public int Id { [DebuggerHidden] get { return _id; } }
        public bool IsBuy { [DebuggerHidden] get { return Action == ActionType.Buy; } }
        public bool IsSell { [DebuggerHidden] get { return Action == ActionType.Sell; } }
        public int OrderId { [DebuggerHidden] get { return _orderId; } }
        public decimal Price { [DebuggerHidden] get { return _price; } }
        public long Quantity { [DebuggerHidden] get { return _quantity; } }
        public enum ActionType { Buy, Sell }
        internal void AssignPair(Pair pair)
        {
            // Adds the pair only if the list does not already hold it, which keeps repeated calls
            // from adding duplicates.
            if (_pairs.IndexOf(pair) == -1)
                _pairs.Add(pair);
        }

        public long PairedQty(Transaction another)
        {
            // Matches by Id in either direction, so it gives the same total whichever of the two
            // transactions it is called on.
            return PairedQty(x =>
                                 ((x.BuyTransactionId == Id) && (x.SellTransactionId == another.Id)) ||
                                 ((x.SellTransactionId == Id) && (x.BuyTransactionId == another.Id)));
        }

        /// <summary>
        /// Sums the quantities of active pairs only; discarded pairs are not counted.
        /// </summary>
        public long PairedQty(Func<Pair, bool> condition)
        {
            return ActivePairs.Where(condition).Sum(x => x.Quantity);
        }

        /// <summary>
        /// Has been paired with another transaction.
        /// </summary>
        /// <returns>True, if there's at least one Pair between this transaction and another.</returns>
        public bool IsPairedWith(Transaction another)
        {
            return ActivePairs.Any(x =>
                                   ((x.BuyTransactionId == Id) && (x.SellTransactionId == another.Id)) ||
                                   ((x.SellTransactionId == Id) && (x.BuyTransactionId == another.Id)));
        }

        public bool IsPaired
        {
            // Counts as paired when the active pairs sum above zero or when HiddenPairedQty is
            // positive.
            get { return PairedQty(x => true) > 0 || HiddenPairedQty > 0; }
        }

        public Transaction CreateBust()
        {
            // Returns a copy marked as a bust that keeps HiddenPairedQty and starts with no pairs.
            return new Transaction(this, true);
        }

        public Transaction Clone()
        {
            // Keeps the bust flag, resets HiddenPairedQty to zero and starts with no pairs.
            return new Transaction(this, IsBust, 0);
        }

        public Transaction Clone(long hiddenPairedQty)
        {
            return new Transaction(this, IsBust, hiddenPairedQty);
        }

        public void ClearPairs()
        {
            // Clears only this side; counterparts still refer to the same Pair objects.
            _pairs.Clear();
        }

        public void StorePrice(decimal price)
        {
            // Keeps one level of backup. With price 100, StorePrice(105) then StorePrice(110)
            // leaves a backup of 105, so RestorePrice returns 105, not 100.
            _backupPrice = _price;
            _price = price;
        }
        
        public decimal RestorePrice()
        {
            _price = _backupPrice;
            return Price;
        }
    }
}
