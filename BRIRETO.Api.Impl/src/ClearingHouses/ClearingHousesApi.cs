/*
 * Passes clearing house queries through to the store, turning the store's optional lookup result
 * into a plain value for callers.
 */
using System.Collections.Generic;
using BRIRETO.Api.ClearingHouses;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.ClearingHouses
{
    internal class ClearingHousesApi : IClearingHousesApi
    {
        private readonly IClearingHouses _clearingHouses;
        
        public ClearingHousesApi(IClearingHouses clearingHouses)
        {
            _clearingHouses = clearingHouses;
        }

        public IReadOnlyList<ClearingHouse> Get() => _clearingHouses.Get();
        /// <summary>
        /// An unknown ID finds nothing, and ValueUnsafe then returns null instead of raising an
        /// error.
        /// </summary>
        public ClearingHouse Get(ClearingHouseID id) => _clearingHouses.Get(id).ValueUnsafe();
    }
}
