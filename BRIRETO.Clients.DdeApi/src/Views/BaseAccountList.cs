/*
 * Account list that uses the DDE view list's change handling.
 */
using BRIRETO.Api.Accounts;

namespace BRIRETO.Clients.DdeApi.Views
{
    public class BaseAccountList : BaseExtList<IAccount>
    {
    }
}
