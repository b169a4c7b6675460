/*
 * Wraps an integer account identifier in a typed ID; Create just calls the constructor.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Accounts
{
    public sealed class AccountID : ID<AccountID>
    {
        public AccountID(int id) : base(id)
        {
        }

        public static AccountID Create(int id)
        {
            return new AccountID(id);
        }
    }
}
