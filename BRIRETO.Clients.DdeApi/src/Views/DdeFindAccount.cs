/*
 * Serves account lookups for the shared WinForms classes by passing the id to Manager.FindAccount.
 */
using BRIRETO.Clients.DdeApi.Classes;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;

namespace BRIRETO.Clients.DdeApi.Views
{
    internal class DdeFindAccount : IFindAccount
    {
        public IAccountOrBlock Find(string accountId)
        {
            return Manager.FindAccount(accountId);
        }
    }
}
