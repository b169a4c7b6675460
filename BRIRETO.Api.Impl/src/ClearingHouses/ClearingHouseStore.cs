/*
 * Keeps the known clearing houses in memory, keyed by their ID, for lookup by ID or listing as a
 * whole; Clear empties it so that a fresh set can be added.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.ClearingHouses;
using LanguageExt;

namespace BRIRETO.Api.Impl.ClearingHouses
{
    internal class ClearingHouseStore : IClearingHouses
    {
        private readonly IDictionary<ClearingHouseID, ClearingHouse> _clearingHouses = new Dictionary<ClearingHouseID, ClearingHouse>();
        
        /// <summary>
        /// ToList copies the values, so a caller's list does not change when houses are added or
        /// cleared later.
        /// </summary>
        public IReadOnlyList<ClearingHouse> Get() => _clearingHouses.Values.ToList();

        public Option<ClearingHouse> Get(ClearingHouseID id) => _clearingHouses.Lookup(id);

        /// <summary>
        /// Dictionary.Add throws when a house with the same ID is already stored, so reloading the
        /// set needs Clear first.
        /// </summary>
        public void Add(ClearingHouse clearingHouse) => _clearingHouses.Add(clearingHouse.ID, clearingHouse);

        public void Clear() => _clearingHouses.Clear();
    }
}
