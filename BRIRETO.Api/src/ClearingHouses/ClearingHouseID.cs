/*
 * Typed integer clearing house identifier on the shared ID base; Create just calls the
 * constructor.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.ClearingHouses
{
    public sealed class ClearingHouseID : ID<ClearingHouseID>
    {
        public ClearingHouseID(int id) : base(id) { }
        public static ClearingHouseID Create(int id) => new ClearingHouseID(id);
    }
}
