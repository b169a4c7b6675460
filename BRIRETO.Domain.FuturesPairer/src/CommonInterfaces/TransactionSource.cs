/*
 * Supplies transaction batches to process, and is told through Complete whether each batch was
 * handled successfully.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using BRIRETO.Domain.FuturesPairer.DataClasses;

namespace BRIRETO.Domain.FuturesPairer.CommonInterfaces
{
    [SuppressMessage("Microsoft.Design", "CA1040:AvoidEmptyInterfaces")]
    public interface TransactionSource
    {
        IEnumerable<TransactionBatch> GetTransactions();
        void Complete(TransactionBatch transactionBatch, bool successful);
    }
}
