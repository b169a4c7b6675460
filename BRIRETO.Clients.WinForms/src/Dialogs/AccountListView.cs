/*
 * Shows accounts in a three-column list: the account object itself, its Spec under "Account Name",
 * and the name of its trader under "User".
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public class AccountListView : BRIRETO.WinForms.ExtListView.ExtListView<IAccount, ExtList<IAccount>>
    {

        public AccountListView()
            :base(new ExtView<IAccount>(new ThisColumn<IAccount>(),
                new ColumnBuilder<IAccount, string>("Account Name").Read(a => a.Spec).Build(),
                new ColumnBuilder<IAccount, string>("User").Read(GetUser).Build()
                  ))
        { }

        static string GetUser(IAccount account)
        {
            // An account with no trader gets an empty User cell instead of a null dereference.
            if (account.Trader == null) return "";
            return account.Trader.Name;
        }
    }
}
