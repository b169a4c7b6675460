/*
 * Gives clients access to accounts. Reads go to the injected IAccounts store, and each domain
 * Account is converted with DomainToClientTransforms.ToClient before it is returned. The four
 * change events are not raised here: subscribing or unsubscribing is forwarded to separate
 * injected event objects. The wash-account API is passed in and exposed as Wash unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Positions;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Accounts
{
	class AccountsApi : IAccountsApi
	{
		readonly IAccounts _accounts;
		readonly IAccountSummaryChangedEvent _accountSummaryChangedEvent;
		readonly IBalanceChangedEvent _balanceChangedEvent;
		readonly IAvgPositionChangedEvent _avgPositionChangedEvent;
		readonly IDetailedPositionChangedEvent _detailedPositionChangedEvent;

		public IWashAccountsApi Wash { get; }

		/// <summary>
		/// Add and remove pass the handler straight to the injected event object. This class keeps
		/// no subscriber list of its own, so handlers are held and invoked there.
		/// </summary>
		public event GFApiEventHandler<AccountSummaryChangedEventArgs> AccountSummaryChanged
		{
			add => _accountSummaryChangedEvent.AccountSummaryChanged += value;
			remove => _accountSummaryChangedEvent.AccountSummaryChanged -= value;
		}

		public event GFApiEventHandler<BalanceChangedEventArgs> BalanceChanged
		{
			add => _balanceChangedEvent.BalanceChanged += value;
			remove => _balanceChangedEvent.BalanceChanged -= value;
		}

		public event GFApiEventHandler<PositionChangedEventArgs> AvgPositionChanged
		{
			add => _avgPositionChangedEvent.AvgPositionChanged += value;
			remove => _avgPositionChangedEvent.AvgPositionChanged -= value;
		}

		public event GFApiEventHandler<PositionChangedEventArgs> DetailedPositionChanged
		{
			add => _detailedPositionChangedEvent.DetailedPositionChanged += value;
			remove => _detailedPositionChangedEvent.DetailedPositionChanged -= value;
		}

		public AccountsApi(
			IAccounts accounts,
			IAccountSummaryChangedEvent accountSummaryChangedEvent,
			IBalanceChangedEvent balanceChangedEvent,
			IAvgPositionChangedEvent avgPositionChangedEvent,
			IDetailedPositionChangedEvent detailedPositionChangedEvent,
			IWashAccountsApi washAccountsApi)
		{
			_accounts = accounts;
			_accountSummaryChangedEvent = accountSummaryChangedEvent;
			_balanceChangedEvent = balanceChangedEvent;
			_avgPositionChangedEvent = avgPositionChangedEvent;
			_detailedPositionChangedEvent = detailedPositionChangedEvent;
			this.Wash = washAccountsApi;
		}

		/// <summary>
		/// Builds a new list of client views from the store's snapshot. An empty store gives an
		/// empty list, not null.
		/// </summary>
		public IReadOnlyList<IAccount> Get() => _accounts.Get().Select(DomainToClientTransforms.ToClient).ToList();

		/// <summary>
		/// When no account has this ID, the Option is None and ValueUnsafe gives the default value
		/// instead of throwing, so callers receive null.
		/// </summary>
		public IAccount Get(AccountID id) => _accounts.Get(id).Map(DomainToClientTransforms.ToClient).ValueUnsafe();

		/// <summary>
		/// The name is matched against the store's string key, which is the Spec the account was
		/// added under. An unknown name also returns null.
		/// </summary>
		public IAccount Get(string name) => _accounts.Get(name).Map(DomainToClientTransforms.ToClient).ValueUnsafe();
	}
}
