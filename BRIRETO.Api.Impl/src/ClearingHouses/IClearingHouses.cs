/*
 * Store of clearing houses by ID. ProcessAccounts throws when an account message names an ID that
 * is not found here.
 */
using BRIRETO.Api.ClearingHouses;
using System.Collections.Generic;
using Option = LanguageExt.Option<BRIRETO.Api.ClearingHouses.ClearingHouse>;

namespace BRIRETO.Api.Impl.ClearingHouses
{
    internal interface IClearingHouses
    {
        IReadOnlyList<ClearingHouse> Get();
        Option Get(ClearingHouseID id);
        void Add(ClearingHouse clearingHouse);
        void Clear();
    }
}
