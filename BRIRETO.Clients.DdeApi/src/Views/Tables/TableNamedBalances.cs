/*
 * Exposes account balances as named DDE rows. BaseBalanceList passes each changed currency balance
 * and each changed account total to Changed. TableNamedBalances resolves a row name into either
 * the total balance or a single-currency balance of an account or block.
 */
using System;
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Balances;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.Clients.WinForms.Views;
using BRIRETO.WinForms.ExtList;
using LanguageExt;
using static LanguageExt.Prelude;
using BRIRETO.Api.Currencies;

namespace BRIRETO.Clients.DdeApi.Views.Tables
{
    public class BaseBalanceList : BaseExtList<IBalance>
    {
        public BaseBalanceList()
        {
            if (Client != null)
            {
                Client.Accounts.BalanceChanged += TalriTia_OnBalanceChanged;
                Client.Accounts.AccountSummaryChanged += TalriTia_OnAccountSummaryChanged;
            }
        }

        private ITalriTia Client => Global.Client;

        public override void Dispose()
        {
            if (Client != null)
            {
                Client.Accounts.BalanceChanged -= TalriTia_OnBalanceChanged;
                Client.Accounts.AccountSummaryChanged -= TalriTia_OnAccountSummaryChanged;
            }
            base.Dispose();
        }

        private void TalriTia_OnBalanceChanged(ITalriTia a, BalanceChangedEventArgs e)
        {
            IBalance? balance = e.Account.Balances[e.Currency];
            if (balance != null) Changed(balance);
        }

        private void TalriTia_OnAccountSummaryChanged(ITalriTia a, AccountSummaryChangedEventArgs e)
        {
            Changed(e.Account.TotalBalance);
        }
    }

    internal class TableNamedBalances : NamedExtTable<IBalance, BaseBalanceList, AccountSummaryView>
	{
		private readonly IFindAccount _findAccount;

		public TableNamedBalances(string name, ILoginCompleteEvent onLoginCompleteEvent, IFindAccount findAccount) : base(name, onLoginCompleteEvent)
		{
			_findAccount = findAccount;
		}

        protected override Option<IBalance> Find(string id)
		{
			// A name splits at its first underscore into account spec and currency: "A1_USD" gives
			// spec "A1" and currency "USD". With no underscore, or nothing after it, the total
			// balance is used.
			int index = id.IndexOf("_");
			string spec = index > -1 ? id.Substring(0, index) : id;
			string? token = index > -1 ? id.Substring(index + 1) : null;
            IAccountOrBlock? accountOrBlock = _findAccount.Find(spec);
			// The entry found must carry exactly the requested spec; otherwise the name does not
			// resolve.
			if ((accountOrBlock == null) || (accountOrBlock.Spec != spec)) return None;
			if (string.IsNullOrEmpty(token)) return Optional(accountOrBlock.TotalBalance);
            ICurrency? currency = Global.Client.Currencies.Get(token);
            // An unknown currency, or a null balance wrapped by Optional, yields None, which makes
            // Add throw "Unknown identifier".
            return currency == null ? None : Optional(accountOrBlock.GetBalance(currency));
		}
    }
}
