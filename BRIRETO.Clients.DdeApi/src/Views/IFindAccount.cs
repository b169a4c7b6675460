/*
 * Internal lookup of an account or block by its id.
 */
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;

namespace BRIRETO.Clients.DdeApi.Views
{
    internal interface IFindAccount
    {
        IAccountOrBlock Find(string accountId);
    }
}
