/*
 * Records previous positions from position messages whose net (long minus short) is nonzero.
 * Account and contract are resolved by ID, with a logged line and no change when either is
 * missing. The previous VolPrice is added to the account's detailed positions and open positions
 * are updated. The average position, created if needed, then gets Prev and the cutoff, and its
 * figures are recomputed including realized totals.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Contracts.Prices;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using BRIRETO.Collections;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Positions
{
	internal class ProcessPrevPosition : IProcessPrevPosition
	{
		public ProcessPrevPosition(IAccounts accounts, IContracts contracts,
			IOpenPositions openPositions, IApiLog log)
		{
			_accounts = accounts;
			_contracts = contracts;
			_openPositions = openPositions;
			_log = log;
		}

		public void Process(PositionMsg positionMsg)
		{
			// A message with equal long and short, such as 3 and 3, is ignored here.
			if (PositionMsgFuncs.NetPosition(positionMsg) != 0)
			{
				StorePrevious(positionMsg);
			}
		}
		
		private void StorePrevious(PositionMsg positionMsg)
		{
			_accounts.Get(AccountID.Create(positionMsg.AccountID)).Match(account =>
			{
				StorePrevPosition(positionMsg, account);
			}, () =>
			{
				_log.LogCore($"Account not found, position {positionMsg.AccountID}, {positionMsg.ContractID}");
			});
		}

		private void StorePrevPosition(PositionMsg positionMsg, Account account)
		{
			var positionContract = ContractID.Create(positionMsg.ContractID);
			_contracts.Get(positionContract).Match(contract =>
			{
				StorePrevPosition(positionMsg, account, contract);
			}, () =>
			{
				_log.LogCore($"Contract not found, position {positionMsg.AccountID}, {positionMsg.ContractID}");
			});
		}

		private void StorePrevPosition(PositionMsg positionMsg, Account account, Contract contract)
		{
			// This runs before the average position is recalculated, because PreCalculateAverage
			// reads the account's detailed positions.
			account.DetailedPositions.AddPrevPosition(contract, VolPriceFactory.Create(positionMsg));
			_openPositions.Update(contract, account);
			// ReSharper disable once RedundantTypeArgumentsOfMethod
			account.AvgPositions.Lookup(contract).OrElse(() => MaybeAddNew(positionMsg, account, contract)).IfSome(
				pos => {
					pos.Prev = VolPriceFactory.Create(positionMsg);
					// The message timestamp becomes the cutoff that IsAfterCutOff compares fills
					// against.
					pos.CutOff = positionMsg.Timestamp;
					// True re-sums realized gain and commissions from the flat detailed positions.
					pos.PreCalculateAverage(true);
				});
		}
		
		private static Option<Position> MaybeAddNew(PositionMsg positionMsg, Account account, Contract contract)
		{
			return Optional(!PositionMsgFuncs.IsZero(positionMsg))
				.Where(notZero => notZero)
				.Map(_ => account.AvgPositions.AddNew(contract));
		}

		private readonly IAccounts _accounts;
		
		private readonly IContracts _contracts;
		
		private readonly IOpenPositions _openPositions;
		
		private readonly IApiLog _log;
	}
}
