/*
 * Lists clearing houses or finds one by ClearingHouseID.
 */
using System.Collections.Generic;

namespace BRIRETO.Api.ClearingHouses
{
    public interface IClearingHousesApi
    {
        IReadOnlyList<ClearingHouse> Get();
        ClearingHouse Get(ClearingHouseID id);
    }
}
