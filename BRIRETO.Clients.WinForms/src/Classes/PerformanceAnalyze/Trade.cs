/*
 * Models one trade for performance analysis, built either from a lone opening transaction or from
 * a matched pair of buy and sell transactions. Entry and exit are chosen by timestamp, and a trade
 * with only one transaction stays open and is valued at LastPrice. Quantity and commission come
 * from the pair when there is one, otherwise from the entry transaction with no commission. PnL is
 * signed by the direction of the entry.
 */
using System;
using BRIRETO.Clients.WinForms.Web_References.PerformanceAnalyzeService;

namespace BRIRETO.Clients.WinForms.Classes.PerformanceAnalyze
{
    internal class Trade : ITrade
    {
        private readonly Transaction _buyTransaction;
        private readonly Transaction _sellTransaction;
        private readonly Pair _pair;

        /// <summary>
        /// Whatever the sign of the quantity, the transaction is kept as the buy side with no sell
        /// side, so EntryTransaction returns it and the trade is open.
        /// </summary>
        public Trade(Transaction transaction)
        {
            _pair = null;

            if (transaction.Quantity > 0)
            {
                _buyTransaction = transaction;
                _sellTransaction = null;
            }
            else
            {
                _sellTransaction = null;
                _buyTransaction = transaction;
            }

            Initialize();
        }

        /// <summary>
        /// Either transaction may be null. With only one present, the trade is treated as open.
        /// </summary>
        public Trade(Pair pair, Transaction buyTransaction, Transaction sellTransaction)
        {
            _pair = pair;
            _buyTransaction = buyTransaction;
            _sellTransaction = sellTransaction;

            Initialize();
        }

        /// <summary>
        /// Without a pair, the entry's quantity is made positive, so -3 gives 3. The direction is
        /// carried by EntrySideSign instead.
        /// </summary>
        private int Quantity => _pair?.Quantity ?? Math.Abs(EntryTransaction.Quantity);

        private int EntrySideSign => EntryTransaction.Quantity > 0 ? 1 : -1;

        private double Commission => _pair?.Commission ?? 0d;

        /// <summary>
        /// The earlier transaction is the entry. On equal timestamps the sell side is chosen, and
        /// ExitTransaction then picks the buy, so the two never coincide.
        /// </summary>
        private Transaction EntryTransaction
        {
            get
            {
                if (_buyTransaction == null)
                    return _sellTransaction;
                if (_sellTransaction == null)
                    return _buyTransaction;

                return _buyTransaction.Timestamp < _sellTransaction.Timestamp
                    ? _buyTransaction
                    : _sellTransaction;
            }
        }

        /// <summary>
        /// Needs both sides. The later one is the exit, so a trade that opens with a sell and
        /// closes with a buy is a short.
        /// </summary>
        private Transaction ExitTransaction
        {
            get
            {
                if (_buyTransaction == null || _sellTransaction == null)
                    return null;

                return _sellTransaction.Timestamp > _buyTransaction.Timestamp
                    ? _sellTransaction
                    : _buyTransaction;
            }
        }

        private double EntryPrice => EntryTransaction.Price;

        /// <summary>
        /// LastPrice must be set before an open trade's PnL is read. Otherwise it is valued at the
        /// default of 0.
        /// </summary>
        private double ExitPrice => Closed ? ExitTransaction.Price : LastPrice;

        internal double LastPrice { get; set; }

        public bool Closed => ExitTransaction != null;

        public DateTime CloseTimestamp { get; private set; }

        /// <summary>
        /// For a long entry at 100 that exits at 105, with Quantity 2 and ContractSize 50, PnL is
        /// 5*2*50*1 = 500. A short entry at 100 that exits at 95 gives -5*2*50*-1 = 500.
        /// </summary>
        public double PnL => (ExitPrice - EntryPrice) * Quantity * EntryTransaction.ContractSize * EntrySideSign;

        public double AdjustedPnL => PnL - Commission;

        private void Initialize()
        {
            // This is computed once at construction. Open trades get DateTime.MaxValue, which
            // places them after any closed trade when sorted by close time.
            CloseTimestamp = Closed ? ExitTransaction.Timestamp.ToLocalTime() : DateTime.MaxValue;
        }
    }
}
