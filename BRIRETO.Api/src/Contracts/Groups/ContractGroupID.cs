using BRIRETO.Api.Utils;
using System;

namespace BRIRETO.Api.Contracts.Groups
{
    /// <summary>
    /// Describes ID of a contract group
    /// </summary>
    public sealed class ContractGroupID : ID<ContractGroupID>
    {
        public ContractGroupID(Int32 id) : base(id)
        {
        }

        public static ContractGroupID Create(Int32 id)
        {
            return new ContractGroupID(id);
        }
    }
}
