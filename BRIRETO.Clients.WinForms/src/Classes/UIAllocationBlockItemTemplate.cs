/*
 * Pairs an optional account with a lot count for one allocation-block row.
 */
using BRIRETO.Api.Accounts;

namespace BRIRETO.Clients.WinForms.Classes
{
    public class UIAllocationBlockItemTemplate
    {
        public UIAllocationBlockItemTemplate(IAccount? account, int lots)
        {
            Account = account;
            Lots = lots;
        }

        /// <summary>
        /// Without an account, the name shows the fixed text INVALID.
        /// </summary>
        public string Name => Account?.Spec ?? "INVALID";
        public IAccount? Account { get; }
        public AccountID? AccountID => Account?.ID;
        public int Lots { get; set; }
    }
}
