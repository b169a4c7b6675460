using BRIRETO.ProtoSharp.Tags;
using System;

namespace BRIRETO.Api.Msgs.Contracts.Continuous
{
    /// <summary>Describes a contract that represents a particular expiration for a base contract</summary>
    public class ContractMonthMsg
    {
        /// <summary>ID for contract with given symbol, base symbol and expiration</summary>
        [Tag(1)]
        public int ContractID;
        /// <summary>Base symbol</summary>
        [Tag(2)]
        public string BaseSymbol;
        /// <summary>Expiration date</summary>
        [Tag(3)]
        public DateTime ExpirationDate;
        /// <summary>Expiration month in YYYYMM format</summary>
        [Tag(4)]
        public int ExpirationMonth;
    }

}
