using System;

namespace BRIRETO.Api.Contracts
{
    /// <summary>
    /// Describes a contract month
    /// </summary>
    public sealed class ContractMonth
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="contractID">Contract ID of the contract month</param>
        /// <param name="expirationDate">Expiration date of the contract month</param>
        /// <param name="expirationMonth">Between 1 and 12</param>
        /// <param name="symbol">Month symbol code. For example: I stands for 9</param>
        public ContractMonth(ContractID contractID, DateTime expirationDate, Int32 expirationMonth, String symbol)
        {
            if (expirationMonth <= 0) throw new ArgumentOutOfRangeException(nameof(expirationMonth));

            ContractID = contractID ?? throw new ArgumentNullException(nameof(contractID));
            ExpirationDate = expirationDate;
            ExpirationMonth = expirationMonth;
            Symbol = symbol ?? throw new ArgumentNullException(nameof(symbol));
        }

        /// <summary>
        /// Contract ID of the contract month
        /// </summary>
        public ContractID ContractID { get; }

        /// <summary>
        /// Expiration date of the contract month
        /// </summary>
        public DateTime ExpirationDate { get; }

        /// <summary>
        /// Expiration month of the contract month. Value is between 1 and 12
        /// </summary>
        public Int32 ExpirationMonth { get; }

        /// <summary>
        /// Month symbol code. For example: I stands for 9
        /// </summary>
        public String Symbol { get; }
    }
}
