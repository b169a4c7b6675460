using System.Collections.Generic;
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Connection;
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.WinForms.Views
{
    /// <summary>The accounts of the logged-in user, by spec, reloaded at each login.</summary>
    public class AccountExtList : ExtList<IAccount>
    {
        private static ITalriTia Client => Classes.Global.Global.Client;

        public AccountExtList()
            : base(Comparer<IAccount>.Create((x, y) => string.CompareOrdinal(x.Spec, y.Spec)))
        {
            if (Client == null)
                return;
            Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
            if (Client.Connection.Aggregate.IsConnected)
                Load(Client.Accounts.Get());
        }

        private void TalriTia_OnLoginCompleted(ITalriTia client, LoginCompleteEventArgs e) => Load(client.Accounts.Get());

        public override void Dispose()
        {
            if (Client != null)
                Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
            base.Dispose();
        }
    }
}
