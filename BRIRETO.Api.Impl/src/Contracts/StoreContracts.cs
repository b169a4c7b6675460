/*
 * Stores base contracts and contracts from a batch of messages and returns the contracts that
 * ended up available. Unknown base contracts are added first, so a contract in the same batch that
 * refers to one of them is accepted. A contract whose base contract is still unknown is skipped. A
 * contract already stored is returned as it is instead of being added again.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Impl.Contracts.Base;
using BRIRETO.Api.Msgs.Contracts;
using BRIRETO.Api.Msgs.Contracts.Base;
using LanguageExt.UnsafeValueAccess;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Api.Impl.Contracts
{
  internal class StoreContracts : IStoreContracts
  {
    private readonly IContracts _contracts;
    private readonly IBaseContracts _baseContracts;
    private readonly IAddBaseContract _addBaseContract;
    private readonly IAddContract _addContract;

    public StoreContracts(IContracts contracts, IBaseContracts baseContracts, IAddBaseContract addBaseContract, IAddContract addContract)
    {
      _contracts = contracts;
      _baseContracts = baseContracts;
      _addBaseContract = addBaseContract;
      _addContract = addContract;
    }

    /// <summary>
    /// `ToList` runs the lazy iterator at once; without it nothing would be stored until the caller
    /// enumerated the result.
    /// </summary>
    public IReadOnlyList<Contract> Store(IEnumerable<BaseContractMsg> baseContractMsgs, IEnumerable<ContractMsg> contractMsgs) =>
        Store_(baseContractMsgs, contractMsgs).ToList();

    private IEnumerable<Contract> Store_(IEnumerable<BaseContractMsg> baseContractMsgs, IEnumerable<ContractMsg> contractMsgs)
    {
      // Base contracts must be added before the contract loop, because that loop skips any
      // contract whose base contract is missing.
      baseContractMsgs
          .Where(bc => !_baseContracts.ContainsKey(BaseContractID.Create(bc.ID)))
          .ForEach(bc => { _addBaseContract.Add(bc); });

      foreach(var contractMsg in contractMsgs)
      {
        if (_baseContracts.Get(BaseContractID.Create(contractMsg.BaseContractID)).IsNone)
          continue;

        // An existing contract is reused; otherwise the message is added. If adding yields `None`,
        // the contract is left out of the result.
        var contract = _contracts.Get(ContractID.Create(contractMsg.ID))
            .OrElse(() => _addContract.Add(contractMsg));

        if (contract.IsSome)
          yield return contract.ValueUnsafe();

      }
    }
  }
}
