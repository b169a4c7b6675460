/*
 * Read-side view of loaded data: whether a business day's data is incomplete, and which
 * transactions are still unpaired.
 */
using System;
using System.Collections.Generic;

using BRIRETO.Domain.FuturesPairer.DataClasses;

namespace BRIRETO.Domain.FuturesPairer.CommonInterfaces
{
    public interface AlgorithmDataUnit
    {
        bool IncompleteData(DateTime businessDay);
        IEnumerable<Transaction> UnpairedTransactions { get; }
    }
}
