/*
 * Holds a fixed spec, clearing house and firm ID for an external account, formats them for display
 * and matches them against an API external account record.
 */
using BRIRETO.Api.ClearingHouses;

namespace BRIRETO.Clients.WinForms.Dialogs.PostAllocation
{
    public class ExternalAccount
    {
        public ExternalAccount(string spec, ClearingHouse clearingHouse, string firmID)
        {
            Spec = spec;
            ClearingHouse = clearingHouse;
            FirmID = firmID;
        }

        public string Spec { get; }

        public ClearingHouse ClearingHouse { get; }

        public string FirmID { get; }

        public override string ToString()
        {
            // With no clearing house the firm ID is shown, so spec ABC and firm F1 give ABC(F1).
            return Spec + "(" + (ClearingHouse != null ? ClearingHouse.Name : FirmID) + ")";
        }

        internal bool EqualsTo(Api.Accounts.ExternalAccount externalAccount)
        {
            // Spec and firm ID compare case-insensitively; a missing clearing house compares as a
            // null ID.
            return string.Compare(externalAccount.Spec, Spec, true) == 0 &&
                externalAccount.ClearingHouseID == ClearingHouse?.ID &&
                string.Compare(externalAccount.FirmID, FirmID, true) == 0;
        }
    }
}
