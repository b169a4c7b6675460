/*
 * Carries one leg's signed quantity, expiry, kind, month code and suffix, which
 * ComposeContractName reads to build compound names.
 */
using System;

namespace BRIRETO.Domain.Common.Contracts
{
    public struct CommonLegDeclaration
    {
        public int Quantity;
        public DateTime ExpirationDate;
        public bool IsOption;
        public bool IsFuture;
        public string MonthYear;
        public string Suffix;
    }
}
