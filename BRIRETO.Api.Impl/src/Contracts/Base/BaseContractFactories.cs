/*
 * Builds BaseContract objects either from a server BaseContractMsg or from fields describing a
 * compound, once the caller has resolved the group, currency and exchange. FromMessage copies the
 * message fields, turns the property list into a name-to-value dictionary and hands everything to
 * Create. Create substitutes defaults and converts UTC time-of-day values to local time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Msgs.Contracts.Base;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Groups;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Values.Contracts;
using BRIRETO;
using BRIRETO.Api.Utils;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Contracts.Base
{
	internal static class BaseContractFactories
	{
		public static BaseContract FromMessage(BaseContractMsg baseContractMsg,
			ContractGroup group, ICurrency currency, Exchange exchange)
		{
			var id = BaseContractID.Create(baseContractMsg.ID);
			var symbol = baseContractMsg.Symbol;
			var name = baseContractMsg.Description;
			var priceFormat = baseContractMsg.PriceFormat;
			var priceMultiplier = baseContractMsg.PriceMultiplier;
			var strikeDisplayFactor = baseContractMsg.StrikeDisplayFactor;
			var startTime = baseContractMsg.StartTime;
			var stopTime = baseContractMsg.StopTime;
			var dayClose = baseContractMsg.DayClose;
			var contractKind = baseContractMsg.ContractKind;
			var compoundType = baseContractMsg.CompoundType;
			var frontExpirationMonth = baseContractMsg.FrontExpirationMonth;
			// Properties are ordered by ID and keyed by Name. A missing list becomes an empty
			// dictionary because BaseContract rejects null, and ToDictionary throws if two entries
			// share a name.
			var properties = Optional(baseContractMsg.Properties).Map(parameters => parameters.OrderBy(x => x.ID))
				.Map(parameters => parameters.ToDictionary(param => param.Name, param => param.Value)).IfNone(() => new Dictionary<string, string>());

			return Create(id, symbol, name,
				priceFormat, priceMultiplier, strikeDisplayFactor, startTime, stopTime, dayClose, contractKind, compoundType,
				frontExpirationMonth, group, currency, exchange, properties);
		}

		public static BaseContract FromCompound(string symbol, int priceFormat, CompoundType compoundType,
			ContractGroup contractGroup, ICurrency currency, Exchange exchange, TimeSpan startTime, TimeSpan stopTime, string description)
		{
			// Compound bases get ID 0, price multiplier 0, strike display factor 1, kind
			// GenericCompound and front month 0. Start and stop times are stored as given, while
			// the day close is the local time of midnight UTC.
			return new BaseContract(BaseContractID.Create(0), symbol, description,
				priceFormat, 0, 1, startTime, stopTime, GetLocalTime(System.TimeSpan.Zero), ContractKind.GenericCompound, compoundType, 0,
				contractGroup, currency, exchange, new Dictionary<string, string>());
		}

		static BaseContract Create(BaseContractID id, string symbol, string name, int priceFormat, int priceMultiplier, double strikeDisplayFactor,
			TimeSpan startTime, TimeSpan stopTime, TimeSpan dayClose,
			ContractKind contractKind, CompoundType compoundType, int frontExpirationMonth, ContractGroup group, ICurrency currency, Exchange exchange,
			IReadOnlyDictionary<string, string> parameters)
		{
			return new BaseContract(id, symbol, name,
				priceFormat, priceMultiplier,
				strikeDisplayFactor.EqualDouble(0) ? 1 : strikeDisplayFactor,
				GetLocalTime(startTime), GetLocalTime(stopTime),
				GetLocalTime(dayClose), contractKind,
				compoundType, frontExpirationMonth, group, currency, exchange, parameters);
		}

		/// <summary>
		/// Places the UTC time of day on today's UTC date, converts it to local time and keeps the
		/// time of day. For example, 14:30 in a zone five hours behind UTC gives 09:30; the result
		/// can shift with daylight saving depending on the current date.
		/// </summary>
		static TimeSpan GetLocalTime(TimeSpan utcTimespan) => DateTime.UtcNow.Date.Add(utcTimespan).ToLocalTime().TimeOfDay;
	}
}
