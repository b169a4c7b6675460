/*
 * Describes one position row as the client sees it. A row holds its account-or-block and contract,
 * its long, short, net and previous volume with price, and its profit, cost, market and margin
 * figures. Most figures come in a plain form and a Currency-prefixed form. Parent links the row to
 * an enclosing wrapper, and Fills exposes the fills behind it.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using System;
using System.Collections.Generic;

namespace BRIRETO.Clients.WinForms.Classes.PositionWrappers
{
	/// <summary>
	/// This is the non-generic IComparable, so CompareTo receives an object, and implementations
	/// decide how to handle an object of another type.
	/// </summary>
	public interface IPositionWrapper : IComparable
	{
		IPositionWrapper Parent { get; }
		IAccountOrBlock Account { get; }
		IContract Contract { get; }
		IContract PositionContract { get; }

		VolPrice Long { get; }
		VolPrice Short { get; }
		VolPrice Net { get; }
		VolPrice Prev { get; }
		double OTE { get; }
		double CurrencyOTE { get; }
		double Gain { get; }
		double NetGain { get; }
		double CurrencyGain { get; }
		double CurrencyNetGain { get; }
		double SettlePnL { get; }
		double CurrencySettlePnL { get; }
		double HypoPnL { get; }
		double CurrencyHypoPnL { get; }
		double CostBasis { get; }
		double CurrencyCostBasis { get; }
		double MarketPrice { get; }
		double MarketValue { get; }
		double CurrencyMarketValue { get; }
		double OpenCommissions { get; }
		double RealizedCommissions { get; }
		bool IsDetailed { get; }
		string DisplayContractSymbol { get; }

		double InitialMargin { get; }
		double MaintenanceMargin { get; }
		double CurrencyInitialMargin { get; }
		double CurrencyMaintenanceMargin { get; }

		IReadOnlyList<IPositionFill> Fills { get; }
		double ContractSize { get; }
		ContractKind ContractKind { get; }
		PositionTime Time { get; }
		DateTime Date { get; }

		/// <summary>
		/// ErrorDate is the only property callers can set; every other property is read-only.
		/// </summary>
		DateTime ErrorDate { get; set; }

		void Reset();
	}
}
