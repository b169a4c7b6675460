/*
 * Validates a BaseContractMsg and turns it into a BaseContract. The symbol must be present, and
 * the group, currency and exchange IDs in the message must resolve through the injected lookups.
 * Each check yields a Validation carrying either the value or a message naming the failing ID. The
 * select builds the contract through BaseContractFactories.FromMessage only when all checks
 * succeed.
 */
using BRIRETO.Api.Contracts.Groups;

using BRIRETO.Api.Currencies;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Impl.Currencies;
using BRIRETO.Api.Impl.Contracts.Groups;
using BRIRETO.Api.Impl.Exchanges;
using BRIRETO.Api.Msgs.Contracts.Base;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Contracts.Base
{
	internal class CreateBaseContract : ICreateBaseContract
	{
		private readonly ICurrencies _currencies;
		private readonly IContractGroups _contractGroups;
		private readonly IExchanges _exchanges;

		public CreateBaseContract(ICurrencies currencies, IContractGroups contractGroups, IExchanges exchanges)
		{
			this._currencies = currencies;
			this._contractGroups = contractGroups;
			this._exchanges = exchanges;
		}
		
		#region Public

		public Validation<string, BaseContract> Create(BaseContractMsg baseContractMsg)
		{
			return 
				from symbol in ValidateSymbol(baseContractMsg)
				from contractGroup in AcquireContractGroup(baseContractMsg)
				from currency in AcquireCurrency(baseContractMsg)
				from exchange in AcquireExchange(baseContractMsg)
				select Create(currency, exchange, contractGroup, baseContractMsg);
		}

		#endregion

		#region Private

		static Validation<string, string> ValidateSymbol(BaseContractMsg baseContractMsg)
		{
			// Both null and empty symbols fail, and the message names the contract by ID because
			// there is no symbol to show.
			return Optional(baseContractMsg.Symbol).Where(s => s != "")
				.ToValidation(string.Format("Symbol is null for {0}", baseContractMsg.ID));
		}

		Validation<string, ContractGroup> AcquireContractGroup(BaseContractMsg baseContractMsg)
		{
			// The raw message ID is wrapped with ContractGroupID.Create before lookup; a missing
			// group becomes a failure naming the group ID and the symbol.
			return _contractGroups.Get(ContractGroupID.Create(baseContractMsg.GroupID)).ToValidation(
					$"ContractGroup {baseContractMsg.GroupID} not found for {baseContractMsg.Symbol}");
		}

		Validation<string, ICurrency> AcquireCurrency(BaseContractMsg baseContractMsg)
		{
			return _currencies.Get(CurrencyID.Create(baseContractMsg.CurrencyID)).ToValidation(
				$"BaseContract {baseContractMsg.ID} currency {baseContractMsg.CurrencyID} not found");
		}

		Validation<string, Exchange> AcquireExchange(BaseContractMsg baseContractMsg)
		{
			return _exchanges.Get(ExchangeID.Create(baseContractMsg.ExchangeID)).ToValidation(
				$"BaseContract {baseContractMsg.ID} exchange {baseContractMsg.ExchangeID} not found");
		}

		BaseContract Create(ICurrency currency, Exchange exchange, ContractGroup contractGroup, BaseContractMsg baseContractMsg)
		{
			// The validated symbol is not passed on; FromMessage reads it again from the message.
			return BaseContractFactories.FromMessage(baseContractMsg, contractGroup, currency, exchange);
		}

		#endregion
	}
}
