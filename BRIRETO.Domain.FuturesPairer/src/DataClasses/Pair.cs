/*
 * Represents a matched quantity between one buy and one sell transaction, and its realized result.
 * A pair is either rebuilt from stored Ids and values or created from two live transactions; in
 * the latter case PurchaseAndSale stays zero until CalculatePurchaseAndSale runs. Discard and
 * Archive both detach the pair from its transactions, and Archive also moves the quantity into
 * each side's hidden paired quantity.
 */
using System;

namespace BRIRETO.Domain.FuturesPairer.DataClasses
{
    public class Pair
    {
        private Transaction _BuyTransaction;
        private Transaction _SellTransaction;

        /// <summary>
        /// Rebuilds a stored pair from Ids only; the transaction references stay null until set, as
        /// DataLoad.PreparePairs does.
        /// </summary>
        public Pair(int iBuyTransactionId, int iSellTransactionId, long lQuantity, decimal dPurchaseAndSale, decimal dCurrencyExchangeRate, bool bIsNew)
        {
            IsNew = false;

            BuyTransactionId = iBuyTransactionId;
            SellTransactionId = iSellTransactionId;
            Quantity = lQuantity;
            PurchaseAndSale = dPurchaseAndSale;
            CurrencyExchangeRate = dCurrencyExchangeRate;

            IsNew = bIsNew;
        }

        public Pair(Transaction bought, Transaction sold)
        {
            BuyTransaction = bought;
            SellTransaction = sold;
            // Pairs as much as both sides still have open, e.g. 5 unpaired bought against 3
            // unpaired sold gives 3; IsNew stays false.
            Quantity = Math.Min(bought.UnpairedQty, sold.UnpairedQty);
            CurrencyExchangeRate = 0;
            PurchaseAndSale = 0;
        }

        public override bool Equals(object obj)
        {
            var another = obj as Pair;
            if (another == null)
            {
                return false;
            }
            return
                BuyTransactionId == another.BuyTransactionId &&
                SellTransactionId == another.SellTransactionId;
        }

        public override int GetHashCode()
        {
            // Uses only the two Ids, the same fields Equals compares, so equal pairs hash alike.
            return BuyTransactionId % 135 + SellTransactionId;
        }

        public void CalculatePurchaseAndSale(decimal currencyRate)
        {
            CurrencyExchangeRate = currencyRate;
            PurchaseAndSale = CalculatePurchaseAndSales(BuyTransaction, SellTransaction, Quantity, CurrencyExchangeRate);
        }

        public static decimal CalculatePurchaseAndSales(Transaction oTransaction1, Transaction oTransaction2, long lQuantity, decimal dCurrencyExchangeRate)
        {
            // The signs of the quantities pick the direction: with a positive quantity at 100 and
            // a negative one at 105, -(100 - 105) = 5, and times contract size 10, quantity 2 and
            // rate 1 this gives 100. The contract size comes from the first transaction only, and
            // a zero quantity drops its price.
            return -(oTransaction1.Price * Math.Sign(oTransaction1.Quantity) +
                            oTransaction2.Price * Math.Sign(oTransaction2.Quantity)) *
                         oTransaction1.ContractSize * lQuantity * dCurrencyExchangeRate;
        }

        public bool Discarded { get; private set; }

        public Transaction BuyTransaction
        {
            get
            {
                return _BuyTransaction;
            }
            set{
                _BuyTransaction = value;
                // Setting null keeps the previous Id.
                if (_BuyTransaction != null)
                {
                    BuyTransactionId = _BuyTransaction.Id;
                }
            }
        }

        public Transaction SellTransaction
        {
            get
            {
                return _SellTransaction;
            }
            set
            {
                _SellTransaction = value;
                if (_SellTransaction != null)
                {
                    SellTransactionId = _SellTransaction.Id;
                }
            }
        }

        public DateTime LatestBusinessDate
        {
            get
            {
                // Returns the later of the two days, the buy day on a tie, and the sell day when
                // no buy is set; at least one side must be set.
                if (BuyTransaction != null)
                {
                    if (SellTransaction == null)
                    {
                        return BuyTransaction.BusinessDay;
                    }
                    else if (DateTime.Compare(BuyTransaction.BusinessDay, SellTransaction.BusinessDay) >= 0)
                    {
                        return BuyTransaction.BusinessDay;
                    }
                }
                return SellTransaction.BusinessDay;
            }
        }

        public override string ToString()
        {
            // Falls back to Ids while either transaction is not linked.
            if (SellTransaction != null && BuyTransaction != null)
            {
                return $"{BuyTransaction} - {SellTransaction}: {Quantity} @ {PurchaseAndSale}";
            }
            return $"{BuyTransactionId} - {SellTransactionId}: {Quantity} @ {PurchaseAndSale}";
        }

        internal void Discard()
        {
            // Repeated calls do nothing, so each transaction is unpaired at most once.
            if (Discarded)
            {
                return;
            }
            Discarded = true;
            SellTransaction?.Unpair(this);
            BuyTransaction?.Unpair(this);
        }

        public int BuyTransactionId { get; private set; }

        public decimal CurrencyExchangeRate { get; private set; }

        public bool IsNew { get; }

        public decimal PurchaseAndSale { get; private set; }

        public long Quantity { get; }

        public int SellTransactionId { get; private set; }

        public Pair Clone()
        {
            // The copy carries Ids and amounts but no transaction references, and is neither new
            // nor discarded.
            return new Pair(BuyTransactionId, SellTransactionId, Quantity, PurchaseAndSale, CurrencyExchangeRate, false);
        }

        public void Archive()
        {
            // Needs both transactions set; unlike Discard, it does not mark the pair as discarded.
            SellTransaction.HiddenPairedQty += Quantity;
            BuyTransaction.HiddenPairedQty += Quantity;
            SellTransaction.Unpair(this);
            BuyTransaction.Unpair(this);
        }
    }
}
