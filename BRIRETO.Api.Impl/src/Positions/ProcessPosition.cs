/*
 * Applies incoming position messages to an account's average position for the contract. Account
 * and contract are resolved by ID; if either is missing, a line is logged and nothing changes. An
 * existing average position is reused, and a new one is created only when the message's long plus
 * short is nonzero. Net is replaced from the message, derived figures are refreshed and the
 * account is flagged for P&L recalculation. The change and summary events are handed to the
 * caller's defer callback.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Contracts.Prices;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using BRIRETO.Collections;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Positions
{
	internal class ProcessPosition : IProcessPosition
	{
		public ProcessPosition(IAccounts accounts, IContracts contracts,
			IRaiseAvgPositionChangedEvent raiseAvgPositionChangedEvent,
			IRaisePositionSummaryChangedEvent raisePositionSummaryChangedEvent, IApiLog log)
		{
			_accounts = accounts;
			_contracts = contracts;
			_raiseAvgPositionChangedEvent = raiseAvgPositionChangedEvent;
			_raisePositionSummaryChangedEvent = raisePositionSummaryChangedEvent;
			_log = log;
		}

		public void Store(PositionMsg accountPosition, 
			System.Action<System.Action> defer)
		{
			StorePosition(accountPosition, defer);
		}

		public void Init(PositionMsg positionMsg)
		{
			// A no-op defer means initial loading raises no change or summary events.
			StorePosition(positionMsg, _ => { });
		}

		private void StorePosition(PositionMsg positionMsg, 
			System.Action<System.Action> defer)
		{
			_accounts.Get(AccountID.Create(positionMsg.AccountID)).Match(account =>
			{
				StorePosition(positionMsg, defer, account);
			}, () =>
			{
				_log.LogCore($"Account not found, position {positionMsg.AccountID}, {positionMsg.ContractID}");
			});
		}

		private void StorePosition(PositionMsg positionMsg, System.Action<System.Action> defer, Account account)
		{
			var positionContract = ContractID.Create(positionMsg.ContractID);
			_contracts.Get(positionContract).Match(contract =>
			{
				StorePosition(positionMsg, defer, account, contract);
			}, () =>
			{
				_log.LogCore($"Contract not found, position {positionMsg.AccountID}, {positionMsg.ContractID}");
			});
		}

		private void StorePosition(PositionMsg positionMsg, System.Action<System.Action> defer, 
			Account account, Contract contract)
		{
			// ReSharper disable once RedundantTypeArgumentsOfMethod
			account.AvgPositions.Lookup(contract).OrElse(() => MaybeAddNew(positionMsg, account, contract)).IfSome(
				averagePosition => {
					averagePosition.Net = VolPriceFactory.Create(positionMsg);
					// Passing false keeps the previously precalculated realized gain and
					// commissions; open commissions and margins are refreshed.
					averagePosition.PreCalculateAverage(false);
					account.NeedToRecalcPL = true;
					// The events run only when the caller invokes the deferred action, so they are
					// raised after the position has been updated.
					defer(() =>
					{
						_raiseAvgPositionChangedEvent.Raise(account, averagePosition, true);
						RaisePositionSummaryChanged(averagePosition.Account, averagePosition.Contract.Currency);
					});
				});
		}

		private static Option<Position> MaybeAddNew(PositionMsg positionMsg, Account account, Contract contract)
		{
			// E.g. long 0 and short 0 give None; long 2 and short 0 add a new average position.
			return Optional(!PositionMsgFuncs.IsZero(positionMsg))
				.Where(notZero => notZero)
				.Map(_ => account.AvgPositions.AddNew(contract));
		}

		private void RaisePositionSummaryChanged(Account account, ICurrency currency)
		{
			_raisePositionSummaryChangedEvent.Raise(account.ToClient(), currency);
		}
		
		private readonly IAccounts _accounts;
		private readonly IContracts _contracts;
		
		private readonly IRaiseAvgPositionChangedEvent _raiseAvgPositionChangedEvent;
		
		private readonly IRaisePositionSummaryChangedEvent _raisePositionSummaryChangedEvent;
		
		private readonly IApiLog _log;
	}
}
