/*
 * Keeps base contracts in one dictionary reachable both by BaseContractID and by symbol, and each
 * added BaseContract supplies both keys.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Impl.Utils.Structures;
using LanguageExt;

namespace BRIRETO.Api.Impl.Contracts.Base
{
    class BaseContractStore : IBaseContracts
    {
        readonly IDoubleKeyedDictionary<BaseContractID, string, BaseContract> _baseContracts =
            new DoubleKeyedDictionary<BaseContractID, string, BaseContract>();

        public IReadOnlyList<BaseContract> Get()
        {
            // Returns a new list, so later Add or Clear calls do not change a list already handed
            // out.
            return this._baseContracts.Values.ToList();
        }

        public Option<BaseContract> Get(BaseContractID id)
        {
            return this._baseContracts.Get(id);
        }

        public Option<BaseContract> Get(string name)
        {
            return this._baseContracts.Get(name);
        }

        public void Add(BaseContract baseContract)
        {
            this._baseContracts.Set(baseContract.ID, baseContract.Symbol, baseContract);
        }

        public bool ContainsKey(BaseContractID id)
        {
            return this._baseContracts.ContainsKey(id);
        }

        public void Clear()
        {
            this._baseContracts.Clear();
        }
    }
}
