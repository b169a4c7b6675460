/*
 * Assembles a Contract from raw contract fields and its base contract. It also works out the
 * values the raw data does not carry directly: the final contract kind, the symbol, the suffix,
 * the sort key and, for compounds, the expiration date. Create first decides whether the contract
 * is a compound with legs, then settles the kind, then logs any missing legs or compound type. It
 * then passes every derived value into the Contract constructor. Only compound kinds keep their
 * legs and compound type; any other kind gets an empty leg list and CommonLegCalendarSpread as its
 * compound type value.
 */
namespace BRIRETO.Api.Impl.Contracts {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Api.Contracts;
	using Api.Impl.Logging;
	using Api.Impl.Contracts.Legs;
	using Api.Impl.Utils;
	using Api.Values.Contracts;
	using Base;
	using Domain.Common;
	using Domain.Common.Contracts;
	using Domain.Common.Extensions;
	using LanguageExt;
	internal class CreateContract : ICreateContract {
		private const char ContinuousContractChar = '@';
		private readonly ITasBaseContractSymbols _tasBaseContractSymbols;
		private readonly IApiLog _log;

		public CreateContract(ITasBaseContractSymbols tasBaseContractSymbols, IApiLog log) {
			_tasBaseContractSymbols = tasBaseContractSymbols;
			_log = log;
		}

		public Contract Create(
			Option<Contract> parent, IReadOnlyList<Leg> legs, BaseContract baseContract,
			double tickSize, double contractSize, double strike, bool isPut,
			DateTime expirationTime, DateTime expirationDate, int expirationMonth,
			ExpirationType expirationType, bool hasOptions,
			double? initialMargin, double? maintenanceMargin,
			CompoundType? compoundType, ContractKind? contractKind, int contractID, bool isSubscribable) {

			// A compound counts as complete only when three things hold: the requested kind is
			// compound, the base contract is not an option, and at least one leg is present. Only
			// a complete compound can have its kind refined below.
			var isCompleteCompound = IsCompleteCompound(contractKind, baseContract.ContractKind, legs);
			var finalContractKind = GetContractKind(contractKind, baseContract, isCompleteCompound, legs);
			var contractId = ContractID.Create(contractID);

			// Logging only records missing legs or compound type; the contract is still built
			// either way.
			LogErrors(contractKind, legs, compoundType, contractId, baseContract, baseContract.ContractKind);

			// Missing margins become NaN rather than zero. The TAS flag is true when the base
			// contract's symbol is in the TAS base-symbol set.
			return new Contract(
				contractId,
				tickSize,
				contractSize,
				strike,
				isPut,
				expirationTime,
				expirationType,
				hasOptions,
				initialMargin ?? double.NaN,
				maintenanceMargin ?? double.NaN,
				parent,
				finalContractKind.IsCompound() ? legs : new List<Leg>(),
				baseContract,
				finalContractKind,
				GetSortKey(expirationMonth, baseContract, finalContractKind, strike, isPut),
			finalContractKind.IsCompound() ? GetCompoundExpirationDate(expirationDate, legs) : expirationDate,
				expirationMonth,
				GetSymbol(baseContract, expirationDate, expirationMonth, isPut, strike, finalContractKind, legs, compoundType),
				ContractMonthYear.ExpirationMonthToStringMYY(expirationMonth),
				GetSuffix(finalContractKind, baseContract, isPut, strike),
				_tasBaseContractSymbols.Contains(baseContract.Symbol),
				finalContractKind.IsCompound(),
				finalContractKind.IsCompound() && compoundType.HasValue? compoundType.Value : CompoundType.CommonLegCalendarSpread,
				isSubscribable);
		}

		private void LogErrors(
			ContractKind? contractKind,
			IReadOnlyList<Leg> legs,
			CompoundType? compoundType,
			ContractID id,
			BaseContract baseContract,
			ContractKind baseContractKind)
		{
			if (IsCompound(contractKind, baseContractKind))
			{
				if (legs.IsEmpty())
				{
					_log.LogCore($"No legs for {id}:{baseContract}");
				}

				if (!compoundType.HasValue)
				{
					_log.LogCore($"No compound for {id}:{baseContract}");
				}
			}
		}

		private static bool IsCompleteCompound(ContractKind? contractKind, ContractKind baseContractKind, IReadOnlyList<Leg> legs)
		{
			return IsCompound(contractKind, baseContractKind) && legs.Any();
		}

		/// <summary>
		/// A base contract that is itself an option never yields a compound, whatever kind was
		/// requested; a null requested kind also counts as not compound.
		/// </summary>
		private static bool IsCompound(ContractKind? contractKind, ContractKind baseContractKind)
		{
			return !baseContractKind.IsOption() && (contractKind?.IsCompound() ?? false);
		}

		private static ContractKind GetContractKind(ContractKind? contractKind, BaseContract baseContract,
			bool isCompound, IReadOnlyList<Leg> legs)
		{
			var finalContractKind = contractKind ?? baseContract.ContractKind;

			// Only a complete GenericCompound is refined. All option legs give UserDefinedOption,
			// a mix gives OptionsCompound, and no option legs keep GenericCompound. For example,
			// two option legs plus one future leg give OptionsCompound.
			if (isCompound && finalContractKind == ContractKind.GenericCompound)
			{
				if (legs.All(leg => leg.Contract.IsOption))
				{
					return ContractKind.UserDefinedOption;
				}

				if (legs.Any(leg => leg.Contract.IsOption))
				{
					return ContractKind.OptionsCompound;
				}
			}

			return finalContractKind;
		}

		/// <summary>
		/// Non-option kinds get an empty suffix; option kinds get the strike-based suffix,
		/// formatted according to whether the base contract itself is an option.
		/// </summary>
		public string GetSuffix(ContractKind contractKind, BaseContract baseContract, bool isPut, double strike) =>
			contractKind.IsOption()
				? ComposeContractName.ComposeSuffix(baseContract.ContractKind.IsOption(),
					isPut, strike, baseContract.StrikeDisplayFactor)
				: string.Empty;

		/// <summary>
		/// Takes the earliest date among the leg expirations and the given date, skipping
		/// DateTime.MinValue entries. Legs expiring in March and June with an own date of MinValue
		/// give March; if every date is MinValue, MinValue is returned.
		/// </summary>
		private static DateTime GetCompoundExpirationDate(DateTime expirationDate, IReadOnlyList<Leg> legs)
		{
			var legExpirations = legs
				.Select(leg => leg.Contract.ExpirationDate)
				.Concat(expirationDate)
				.Where(d => d != DateTime.MinValue);

			return legExpirations.OptionalMin().IfNone(() => DateTime.MinValue);
		}

		private static ContractSortKey GetSortKey(int expirationMonth, BaseContract baseContract,
			ContractKind contractKind, double strike, bool isPut)
		=> new ContractSortKey(
			baseContract.Symbol, expirationMonth,
			ContractFuncs.GetSortKeyAdditional(contractKind, strike, isPut, baseContract.StrikeDisplayFactor));

		/// <summary>
		/// The checks run in a fixed order: index kind, then option base contract, then compound,
		/// then continuous, and otherwise base symbol plus month-year code. An index kind therefore
		/// gets the caret form even on an option base.
		/// </summary>
		private string GetSymbol(BaseContract baseContract,
			DateTime expirationDate, int expirationMonth,
			bool isPut, double strike, ContractKind contractKind, IReadOnlyList<Leg> legs, CompoundType? compoundType)
		{
			if (contractKind.IsIndex()) {
				return "^" + baseContract.Symbol;
			}
			
			if (baseContract.ContractKind.IsOption()) {
				// Option symbols are the base symbol, the month-year code, a space, then the
				// strike suffix.
				return baseContract.Symbol + ContractMonthYear.ExpirationMonthToStringMYY(expirationMonth) + " " +
				       ComposeContractName.ComposeSuffix(baseContract.ContractKind.IsOption(), isPut, (float)strike,
					       baseContract.StrikeDisplayFactor);
			}
			else if (contractKind.IsCompound()) {
				// Without a compound type the plain base symbol is used. Otherwise the name is
				// composed from the type's abbreviation, the base symbol, the expiration date and
				// one declaration per leg.
				return Prelude.Optional(compoundType).Match(
					cType => ComposeContractName.Compose(cType.ToString().ToAbbreviation(), baseContract.Symbol, expirationDate, legs.Select(leg =>
						   new CommonLegDeclaration {
								Quantity = leg.Quantity,
								ExpirationDate = leg.Contract.ExpirationDate,
								IsFuture = leg.Contract.IsFuture,
								IsOption = leg.Contract.IsOption,
								MonthYear = GetLegMonthYear(leg),
								Suffix = leg.Contract.Suffix
						}).ToList()),
					() => baseContract.Symbol );
			}
			else if (contractKind.IsContinuous()) {
				return ContinuousContractChar + baseContract.Symbol;
			}

			return baseContract.Symbol + ContractMonthYear.ExpirationMonthToStringMYY(expirationMonth);
		}


		/// <summary>
		/// Only future and option legs carry a month-year; every other leg gets null.
		/// </summary>
		private static string GetLegMonthYear(Leg leg) {
			if (!(leg.Contract.IsFuture || leg.Contract.IsOption)) {
				return null;
			}

			return leg.Contract.MonthYear;
		}

	}
}
