/*
 * Plain immutable IContractMonth built from given values; ScheduleSlicer uses one as a
 * binary-search key where only ContractID matters.
 */
using System;
using BRIRETO.Domain.Common.Contracts;

namespace BRIRETO.Domain.Common.Slicing
{
    public class SlicerContractMonth : IContractMonth
    {
        public SlicerContractMonth(int contractID, DateTime expirationDate, int expirationMonth)
        {
            ContractID = contractID;
            ExpirationDate = expirationDate;
            ExpirationMonth = expirationMonth;
        }

        public int ContractID { get; }

        public DateTime ExpirationDate { get; }

        public int ExpirationMonth { get; }
    }
}
