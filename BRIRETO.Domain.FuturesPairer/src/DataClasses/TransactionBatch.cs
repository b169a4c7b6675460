/*
 * Groups transactions behind a read-only wrapper and stamps the local time at which the batch was
 * created.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BRIRETO.Domain.FuturesPairer.DataClasses
{
    public class TransactionBatch
    {
        /// <summary>
        /// Taken from the first transaction, so an empty batch throws here and in ToString.
        /// </summary>
        public PositionKey PositionKey { get { return Transactions[0].PositionKey; } }

        /// <summary>
        /// Transactions are not in any particular order.
        /// </summary>
        public ReadOnlyCollection<Transaction> Transactions { get; }

        public TransactionBatch(IList<Transaction> transactions)
        {
            Transactions = new ReadOnlyCollection<Transaction>(transactions);
        }

        /// <summary>
        /// Set once, when the instance is built.
        /// </summary>
        public readonly DateTime ReadTimestamp = DateTime.Now;

        public override string ToString()
        {
            return string.Format("{0}, {1} trans", PositionKey, Transactions.Count);
        }
    }
}
