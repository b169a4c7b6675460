/*
 * Holds the fixed description of a base contract: symbol, pricing, trading hours, kind, group,
 * currency, exchange and a read-only property map. It also collects the Contract instances that
 * belong to it. Add lets those contracts refine the base's ContractKind and CompoundType. The
 * continuous contract rule is picked from a user rule, a server rule or a lazily built default,
 * and setting a rule can reset FinalOffset. Margin values come from an attached MarginMsg and read
 * as NaN until one is set.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Impl.Contracts.Continuous;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Continuous;
using BRIRETO.Api.Msgs.Risk;
using BRIRETO.Api.Contracts.Groups;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Values.Contracts;
using LanguageExt;
using BRIRETO;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Contracts.Continuous;

namespace BRIRETO.Api.Impl.Contracts.Base
{
	internal class BaseContract
	{
		/// <summary>
		/// Stores the child contracts that Add supplies; Contracts exposes its Values.
		/// </summary>
		private readonly ContractDictionary _contracts = new ContractDictionary();
		private ContinuousContractRule _continuousContractRule;
		private ContinuousContractRule _defaultRule;
		private ContinuousContractRule _userContinuousContractRule;
		private readonly IReadOnlyDictionary<string, string> _properties;

		internal BaseContract(BaseContractID id, string symbol, string description,
			int priceFormat, int priceMultiplier,
			double strikeDisplayFactor,
			TimeSpan startTime, TimeSpan stopTime, TimeSpan dayClose,
			ContractKind contractKind,
			CompoundType compoundType,
			int frontExpirationMonth, ContractGroup group, ICurrency currency, Exchange exchange,
			IReadOnlyDictionary<string, string> properties)
		{
			ID = id;
			// Symbol and properties must be non-null or the constructor throws
			// ArgumentNullException; every other argument is stored as given.
			Symbol = symbol ?? throw new ArgumentNullException(nameof(symbol));
			this._properties = properties ?? throw new ArgumentNullException(nameof(properties));
			Description = description;
			PriceFormat = priceFormat;
			PriceMultiplier = priceMultiplier;
			Currency = currency;
			Exchange = exchange;
			StrikeDisplayFactor = strikeDisplayFactor;
			StartTime = startTime;
			StopTime = stopTime;
			DayClose = dayClose;
			ContractKind = contractKind;
			CompoundType = compoundType;
			ContractGroup = @group;
			FrontExpirationMonth = frontExpirationMonth;
		}

		public BaseContractID ID { get; }

		public string Symbol { get; }

		public string Description { get; }

		public ICurrency Currency { get; }

		public Exchange Exchange { get; }

		public int PriceFormat { get; }

		public int PriceMultiplier { get; }

		public double StrikeDisplayFactor { get; }

		public IReadOnlyList<Contract> Contracts => _contracts.Values;

		public IReadOnlyList<BRIRETO.Api.Contracts.ContractMonth> ProductCalendar { get; internal set; }

		/// <summary>
		/// NaN rather than zero shows that no margin message has been attached yet.
		/// </summary>
		public double InitialMargin => Margin?.Initial ?? Double.NaN;

		public double MaintenanceMargin => Margin?.Maintenance ?? Double.NaN;

		public bool IsCompound => ContractKind.IsCompound();

		public bool IsOption => ContractKind.IsOption();

		public bool IsFuture => ContractKind.IsFuture();

		public bool IsIndex => ContractKind.IsIndex();

		public double? Commission { get; set; }

		public ContractGroup ContractGroup { get; }

		public TimeSpan StartTime { get; }

		public TimeSpan StopTime { get; }

		public TimeSpan DayClose { get; }

		public ContractKind ContractKind { get; private set; }

		public CompoundType CompoundType { get; private set; }

		public bool HasOptionLegs => ContractKind.HasOptionLegs();

		public bool HasOnlyFutureLegs => ContractKind.HasOnlyFutureLegs();

		/// <summary>
		/// Built on first use and then cached: spot-month splicing with 0, the default price
		/// adjustment and false. It is used only when neither a user rule nor a server rule is set.
		/// </summary>
		private ContinuousContractRule DefaultRule => _defaultRule ?? (_defaultRule = new ContinuousContractRule(
			                                              new SpotMonthSplicingRule(0),
			                                              default(SplicingRulePriceAdjustment),
			                                              false
		                                              ));

		/// <summary>
		/// Precedence is the user rule, then the server rule, then DefaultRule.
		/// </summary>
		public ContinuousContractRule ContinuousContractRule => _userContinuousContractRule ?? _continuousContractRule ?? DefaultRule;

		internal float? FinalOffset { get; set; }

		internal int FrontExpirationMonth { get; }

		internal MarginMsg Margin { get; set; }

		public Option<string> GetProperty(string name)
		{
			return _properties.Lookup(name);
		}

		public override string ToString()
		{
			return Symbol;
		}

		internal void Add(Contract contract)
		{
			this._contracts.Add(contract);
			// A base whose kind is a future takes the kind of an added contract whose kind differs
			// and is not continuous. Once it switches to a kind that is not a future, later
			// additions leave it unchanged.
			if (ContractKind.IsFuture() && ContractKind != contract.ContractKind && !contract.ContractKind.IsContinuous())
				ContractKind = contract.ContractKind;
			// CompoundType is filled from the first contract added while it is still Unknown.
			if (CompoundType == CompoundType.Unknown)
				CompoundType = contract.CompoundType;
		}

		internal void SetContinuousContractRule(ContinuousContractRule rule)
		{
			_continuousContractRule = rule;
			// A server rule clears FinalOffset only when no user rule is set, so an active user
			// rule keeps its offset.
			if (_userContinuousContractRule == null)
				FinalOffset = null;
		}

		internal void SetUserContinuousContractRule(ContinuousContractRule rule)
		{
			_userContinuousContractRule = rule;
			FinalOffset = null;
		}
	}
}
