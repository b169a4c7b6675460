/*
 * Exposes a contract's ID together with its expiration date and month.
 */
using System;

namespace BRIRETO.Domain.Common.Contracts
{
    public interface IContractMonth
    {
        int ContractID { get; }
        DateTime ExpirationDate { get; }
        int ExpirationMonth { get; }
    }
}
