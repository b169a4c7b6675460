using BRIRETO.Api.Accounts;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Views.Views
{
    /// <summary>The columns of an account (the DDE "account" topic's fields): spec, user and type.</summary>
    public class AccountView : ExtView<IAccount>
    {
        public AccountView() : base(ThisColumn, new IColumn<IAccount>[]
        {
            new Column<string>("Account", a => a.Spec),
            new Column<string>("User", a => a.Trader == null ? string.Empty : a.Trader.Name),
            new Column<AccountType>("Type", a => a.Type),
        })
        {
        }
    }
}
