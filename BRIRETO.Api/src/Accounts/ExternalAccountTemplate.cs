/*
 * Has the same shape as ExternalAccount: a spec, a clearing house ID and a firm ID, all read-only.
 * The constructor throws ArgumentNullException naming the first of the three that is null.
 */
using System;
using BRIRETO.Api.ClearingHouses;

namespace BRIRETO.Api.Accounts
{
    public sealed class ExternalAccountTemplate
    {
        public ExternalAccountTemplate(string spec, ClearingHouseID clearingHouseID, string firmID)
        {
            Spec = spec ?? throw new ArgumentNullException(nameof(spec));
            ClearingHouseID = clearingHouseID ?? throw new ArgumentNullException(nameof(clearingHouseID));
            FirmID = firmID ?? throw new ArgumentNullException(nameof(firmID));
        }
        public string Spec { get; }
        public ClearingHouseID ClearingHouseID { get; }
        public string FirmID { get; }
    }
}
