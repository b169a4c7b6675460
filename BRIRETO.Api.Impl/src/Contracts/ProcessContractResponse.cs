/*
 * Applies a contract response from the server. It resolves the base contract, adds each unseen
 * contract or updates an existing one, and then announces the change. When an existing contract's
 * update reports a change, every account holding positions in that contract is flagged for P&L
 * recalculation. Those positions are re-averaged, and position, summary and balance change events
 * are raised.
 */
namespace BRIRETO.Api.Impl.Contracts {
	using System.Linq;
	using Accounts;
	using Api.Contracts;
	using Api.Contracts.Base;
	using Api.Currencies;
	using Api.Impl.Events;
	using Api.Impl.Utils;
	using Api.Msgs.Contracts;
	using Api.Msgs.Order.Received.Contracts;
	using Base;
	using BRIRETO;
	using LanguageExt;
	using LanguageExt.UnsafeValueAccess;
	using Positions;
	internal class ProcessContractResponse : IProcessContractResponse {
		private readonly IBaseContracts _baseContracts;
		private readonly IContracts _contracts;
		private readonly IAccounts _accounts;
		private readonly IAddBaseContract _addBaseContract;
		private readonly IAddContract _addContract;
		private readonly IRaiseContractsChangedEvent _raiseContractsChangedEvent;
		private readonly IRaiseAvgPositionChangedEvent _raiseAvgPositionChangedEvent;
		private readonly IRaiseBalanceChangedEvent _raiseBalanceChangedEvent;
		private readonly IRaisePositionSummaryChangedEvent _raisePositionSummaryChangedEvent;
		private readonly IRaiseDetailedPositionChangedEvent _raiseDetailedPositionChangedEvent;

		public ProcessContractResponse(IBaseContracts baseContracts,
			IContracts contracts,
			IAccounts accounts,
			IAddBaseContract addBaseContract,
			IAddContract addContract,
			IRaiseContractsChangedEvent raiseContractsChangedEvent,
			IRaiseAvgPositionChangedEvent raiseAvgPositionChangedEvent,
			IRaiseBalanceChangedEvent raiseBalanceChangedEvent,
			IRaisePositionSummaryChangedEvent raisePositionSummaryChangedEvent,
			IRaiseDetailedPositionChangedEvent raiseDetailedPositionChangedEvent) {
			_baseContracts = baseContracts;
			_contracts = contracts;
			_accounts = accounts;
			_addBaseContract = addBaseContract;
			_addContract = addContract;
			_raiseContractsChangedEvent = raiseContractsChangedEvent;
			_raiseAvgPositionChangedEvent = raiseAvgPositionChangedEvent;
			_raiseBalanceChangedEvent = raiseBalanceChangedEvent;
			_raisePositionSummaryChangedEvent = raisePositionSummaryChangedEvent;
			_raiseDetailedPositionChangedEvent = raiseDetailedPositionChangedEvent;
		}

		public void Process(ContractResponseMsg responseMsg) {
			// The base contract is looked up by ID first; only when that fails is the one carried
			// in the message added. If neither yields a base contract, the whole response is
			// ignored and no event is raised.
			_baseContracts.Get(BaseContractID.Create(responseMsg.BaseContractID))
				.OrElse(
					() => Prelude.Optional(responseMsg.BaseContract)
						.Bind(_addBaseContract.Add)
				)
				.IfSome(baseContract => {
					var contracts = responseMsg.Contracts.NotNull();

					// Known IDs are updated in place, while unknown ones are handed to
					// IAddContract.
					contracts.ForEach(
						contractData =>
							_contracts.Get(ContractID.Create(contractData.ID))
							.Match(contract => ProcessContract(contract, contractData),
								 () => _addContract.Add(contractData)));

					// The change event fires once per response for the base contract, even when no
					// contract actually changed.
					_raiseContractsChangedEvent.Raise(baseContract.ToClient());
				});
		}

		private void ProcessContract(Contract contract, ContractMsg contractData) {
			// Nothing else happens unless Update returns true for the new tick size and contract
			// size.
			var isChanged = contract.Update(contractData.TickSize, contractData.ContractSize);
			if (!isChanged) return;

			foreach (var account in _accounts.Get())
			{
				var avgPos = account.AvgPositions.Lookup(contract);
				var detailedPositions = account.DetailedPositions.Get(contract);

				// The flag is only ever set here, never cleared, so a recalculation that was
				// already pending is kept.
				account.NeedToRecalcPL =
					account.NeedToRecalcPL
					|| detailedPositions.Any()
					|| avgPos.IsSome;

				foreach (var detailedPosition in detailedPositions)
				{
					// Each affected position recomputes its average before its change event is
					// raised.
					detailedPosition.PreCalculateAverage(true);

					RaiseDetailedPositionChangedEvent(account, detailedPosition);
				}

				avgPos.IfSome(ap =>
				{
					ap.PreCalculateAverage(true);
					_raiseAvgPositionChangedEvent.Raise(account, ap, true);
				});

				// Summary and balance events for the contract's currency are raised only for
				// accounts that actually hold the contract.
				if (avgPos.IsSome || detailedPositions.Any())
				{
					RaisePositionSummaryChanged(account, contract.Currency);
					RaiseBalanceChangedEvent(account, contract.Currency);
				}
			}
		}

		private void RaiseBalanceChangedEvent(Account account, ICurrency currency)
			=> _raiseBalanceChangedEvent.Raise(account.ToClient(), currency);

		private void RaisePositionSummaryChanged(Account account, ICurrency currency)
			=> _raisePositionSummaryChangedEvent.Raise(account.ToClient(), currency);

		/// <summary>
		/// The position arrives wrapped in an Option, and ValueUnsafe unwraps its client view again
		/// for the event.
		/// </summary>
		private void RaiseDetailedPositionChangedEvent(Account account, Option<Position> position)
			=> _raiseDetailedPositionChangedEvent.Raise(account.ToClient(), position.Map(x => x.ToClient()).ValueUnsafe());
	}
}
