/*
 * Stands in for a position when the selected account or block has no averaged position in a
 * contract. Every money, commission and margin member reports zero, and every volume-price member
 * reports a null volume-price. The account and contract given to the constructor are kept, so the
 * symbol, contract size, kind and market price can still be read. The market price comes from the
 * account's real averaged position for the same contract when that position holds net volume.
 * Otherwise it comes from the contract's last quote.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using System;
using System.Collections.Generic;
namespace BRIRETO.Clients.Trader.Panels.TradeConsole {
	internal class DummyPositionWrapper : IPositionWrapper {
		public DummyPositionWrapper(IAccountOrBlock aob, IContract contract) {
			Account = aob;
			Contract = contract;
		}

		public IAccountOrBlock Account {
			get;
		}

		public IContract Contract {
			get;
		}

		public double RealizedCommissions => 0;
		public double OpenCommissions => 0;
		public BRIRETO.Api.Positions.VolPrice Long => VolPriceFactory.CreateNull();
		public BRIRETO.Api.Positions.VolPrice Short => VolPriceFactory.CreateNull();
		public BRIRETO.Api.Positions.VolPrice Net => VolPriceFactory.CreateNull();
		public BRIRETO.Api.Positions.VolPrice Prev => VolPriceFactory.CreateNull();
		public DateTime Date => DateTime.MinValue;
		public double CurrencyNetGain => 0;
		public double NetGain => 0;
		public double CurrencyOTE => 0;
		public double OTE => 0;
		public double CurrencyGain => 0;
		public double Gain => 0;
		public double CurrencySettlePnL => 0;
		public double SettlePnL => 0;
		public double HypoPnL => 0;

		public double MarketPrice {
			get {
				// The position lookup is skipped when either the account or the contract is null.
				// A real position whose net volume is zero is treated like having no position, so
				// the contract's last price is used instead, and 0 is used when there is no quote.
				IPositionWrapper pos = Account != null && Contract != null ?
					Account.AvgPositions.GetPosition(Contract) : null;

				return pos == null || pos.Net.Volume == 0 ? Contract.CurrentPrice?.LastPrice ?? 0 : pos.MarketPrice;
			}
		}

		public double CurrencyHypoPnL => 0;

		public bool IsDetailed => false;

		public string DisplayContractSymbol => Contract.Symbol;

		public IContract PositionContract => Contract;

		public DateTime ErrorDate {
			get => DateTime.MinValue;
			set => throw new Exception("The method or operation is not implemented.");
		}

		public double InitialMargin => 0;

		public double MaintenanceMargin => 0;

		public double CurrencyInitialMargin => 0;

		public double CurrencyMaintenanceMargin => 0;

		/// <summary>
		/// A new empty list is built on every read, so callers can never get fills from this
		/// wrapper.
		/// </summary>
		public IReadOnlyList<BRIRETO.Api.Positions.IPositionFill> Fills => new List<BRIRETO.Api.Positions.IPositionFill>();

		public double ContractSize => Contract.ContractSize;

		public ContractKind ContractKind => Contract.BaseContract.ContractKind;

		public PositionTime Time => new PositionTime();

		public void Reset() {
			Parent?.Reset();
		}

		public IPositionWrapper Parent => null;

		/// <summary>
		/// A null argument, or any object that is not a position wrapper, returns 1, so this
		/// instance sorts after it. Otherwise rows are ordered by contract, and ties are broken by
		/// account.
		/// </summary>
		public int CompareTo(object obj) {
			var pw = obj as IPositionWrapper;
			if (pw == null) {
				return 1;
			}

			var result = Contract.CompareTo(pw.Contract);
			if (result == 0) {
				result = Account.CompareTo(pw.Account);
			}

			return result;
		}

		public double CurrencyCostBasis => 0;

		public double CostBasis => 0;

		public double CurrencyMarketValue => 0;

		public double MarketValue => 0;
	}
}
