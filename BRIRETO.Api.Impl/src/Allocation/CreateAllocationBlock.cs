/*
 * Builds domain AllocationBlock instances, either from a stored template or from an incoming
 * AllocationBlockMsg. Each account ID is resolved through IAccounts, and entries whose account is
 * not found are dropped. Every block gets the default currency, a callback that reads the current
 * average position revision from the revision store, and the three weak events held here.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Currencies;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Positions;
using BRIRETO.Api.Msgs.Allocation.Desc;
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using System;
using System.Linq;
using BRIRETO.Api.Values.AllocBlock;

namespace BRIRETO.Api.Impl.Allocation
{
	internal class CreateAllocationBlock : ICreateAllocationBlock
	{
		private readonly ICurrencies _currencies;
		private readonly IAccounts _accounts;
		private readonly PositionRevisionStore _positionRevisionStore;
		private readonly IWeakAvgPositionChangedEvent _weakAvgPositionChangedEvent;
		private readonly IWeakAccountSummaryChangedEvent _weakAccountSummaryChangedEvent;
		private readonly IWeakOrderFilledEvent _weakOrderFilledEvent;

		public CreateAllocationBlock(
			ICurrencies currencies,
			IAccounts accounts,
			PositionRevisionStore positionRevisionStore,
			IWeakAvgPositionChangedEvent weakAvgPositionChangedEvent,
			IWeakAccountSummaryChangedEvent weakAccountSummaryChangedEvent,
			IWeakOrderFilledEvent weakOrderFilledEvent)
		{
			_currencies = currencies;
			_accounts = accounts;
			_positionRevisionStore = positionRevisionStore;
			_weakAvgPositionChangedEvent = weakAvgPositionChangedEvent;
			_weakAccountSummaryChangedEvent = weakAccountSummaryChangedEvent;
			_weakOrderFilledEvent = weakOrderFilledEvent;
		}

		/// <summary>
		/// Template items become AllocationBlockItems with the template's lot count; Choose skips
		/// any item whose account lookup returns None, so the block can hold fewer items than the
		/// template.
		/// </summary>
		public AllocationBlock Create(AllocationBlockTemplate template)
		{
			return new AllocationBlock(
				template.Name,
				template.Rule,
				template.Items.Choose(item => _accounts.Get(item.AccountID).Map(account => new AllocationBlockItem(account, item.Lots))).ToList(),
				_currencies.Default,
				() => _positionRevisionStore.CurrentAvgPositionRevision,
				_weakAvgPositionChangedEvent,
				_weakAccountSummaryChangedEvent,
				_weakOrderFilledEvent);

		}

		/// <summary>
		/// The revision is passed as a lambda rather than a value, so it is read from the store
		/// whenever the block calls it instead of being fixed at creation.
		/// </summary>
		public AllocationBlock Create(AllocationBlockMsg allocationBlockMsg)
		{
			return Create(
				allocationBlockMsg,
				_accounts.Get,
				_currencies.Default,
				() => _positionRevisionStore.CurrentAvgPositionRevision);
		}

		private AllocationBlock Create(
			AllocationBlockMsg abData,
			Func<AccountID, Option<Account>> getAccount,
			ICurrency defaultCurrency,
			Func<long> getCurrentAvgPositionRevision)
		{
			// After NotNull, entries with account ID zero or below are skipped before lookup, and
			// each entry's Weight becomes the item's lots; for example, entries for accounts 5, 0
			// and 9, where 9 is unknown, yield a single item for account 5.
			return new AllocationBlock(
				abData.Name,
				abData.AllocationRule,
				abData.AllocationMap
					.NotNull()
					.Where(pair => pair.AccountID > 0)
					.Choose(
						pair => getAccount(AccountID.Create(pair.AccountID))
							.Map(account => new AllocationBlockItem(account, pair.Weight)))
					.ToList(),
				defaultCurrency,
				getCurrentAvgPositionRevision,
				_weakAvgPositionChangedEvent,
				_weakAccountSummaryChangedEvent,
				_weakOrderFilledEvent);
		}
	}
}
