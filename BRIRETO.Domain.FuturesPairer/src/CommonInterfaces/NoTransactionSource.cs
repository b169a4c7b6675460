/*
 * A TransactionSource with no transactions: asking for batches throws NotSupportedException, and
 * completing a batch does nothing.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Domain.FuturesPairer.DataClasses;

namespace BRIRETO.Domain.FuturesPairer.CommonInterfaces
{
    public class NoTransactionSource : TransactionSource
    {

        public IEnumerable<TransactionBatch> GetTransactions()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Ignores both the batch and the success flag.
        /// </summary>
        public void Complete(TransactionBatch transactionBatch, bool successful)
        {
        }
    }
}
