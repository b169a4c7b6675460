/*
 * Holds a simple set of lookup filters and tests contracts against them locally. IsMatch requires
 * the contract type to equal ContractType and treats a null kind list, group or exchange as
 * matching anything. Group and exchange are compared by Name, not by reference.
 */
using System.Collections.Generic;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Groups;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Values.Contracts;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup
{
    public class BaseSymbolLookupCriteria
    {
        public string SearchText { get; set; }
        public List<ContractKind> ContractKinds { get; set; }
        public Exchange Exchange { get; set; }
        public ContractGroup ContractGroup { get; set; }
        public ContractType ContractType { get; set; }

        /// <summary>
        /// The copy is shallow: the clone shares the same ContractKinds list instance, so adding a
        /// kind to one changes both.
        /// </summary>
        public BaseSymbolLookupCriteria Clone()
        {
            return (BaseSymbolLookupCriteria)MemberwiseClone();
        }

        /// <summary>
        /// SearchText plays no part in this test. ContractType is always compared, with no null
        /// wildcard like the other filters have.
        /// </summary>
        public bool IsMatch(IBaseContract contract)
        {
            return
                (ContractKinds == null || ContractKinds != null && ContractKinds.Contains(contract.ContractKind)) &&
                contract.Type == ContractType &&
                (ContractGroup == null || contract.ContractGroup.Name == ContractGroup.Name) &&
                (Exchange == null || contract.Exchange.Name == Exchange.Name);
        }
    }
}
