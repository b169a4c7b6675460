/*
 * Tracks one account's holding in one contract as long, short, net and previous volume-price
 * pairs, and derives value, cost, margin and profit figures from them. Amounts in the contract's
 * currency are converted into the account's base currency. Detailed positions build Net and
 * commissions from fills through AddFill. Average (non-detailed) positions have Net set from
 * outside, and PreCalculateAverage pulls their realized gains and commissions from the account's
 * detailed positions. Open profit uses a price picked from the contract's current quote,
 * settlement or last trade, rounded to tick size; when nothing usable is quoted it falls back to
 * the net price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Contracts.Prices;
using BRIRETO.Api.Impl.Orders.Fills;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Options;
using BRIRETO.Api.Positions;
using BRIRETO.Domain.FuturesPairer.DataClasses;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Positions
{
	internal class Position : IPosition
	{
		public const double InfiniteOptionsCost = 1e9;
		#region C'tor
		internal Position(Account account, Contract newContract, bool isDetailed,
			Func<OptionsPLCalculationMode> getPLMode)
		{
			_getPlMode = getPLMode;
			Contract = newContract;
			Account = account;
			IsDetailed = isDetailed;
		}

		#endregion

		#region Props

		public bool IsDetailed { get; }
		public Account Account { get; }
		public Contract Contract { get; }
		public double ContractSize => Contract.ContractSize;

		/// <summary>
		/// Zero for marginal contracts or when flat; e.g. Net 2, closing price 100 and contract
		/// size 50 give 10000.
		/// </summary>
		public double CurrencyMarketValue
		{
			get
			{
				if (Contract.IsMarginal || Net.Volume == 0) return 0;
				return Net.Volume * ClosingPrice * ContractSize;
			}
		}

		/// <summary>
		/// Only options consult the PL mode callback; every other contract is priced with the
		/// default mode.
		/// </summary>
		private double ClosingPrice =>
			CalculateClosingPrice.Calculate(this, Contract.IsOption ? _getPlMode() : OptionsPLCalculationMode.Default);

		public double MarketValue => CurrencyMarketValue * CurrencyRate;

		public double CurrencyCostBasis
		{
			get
			{
				// Marginal contracts report a zero cost basis.
				if (!Contract.IsMarginal)
					return Net.Volume * Net.Price * ContractSize;
				else
				{
					return 0;
				}
			}
		}

		public double CostBasis => CurrencyCostBasis * CurrencyRate;
		public DateTime Date { get; protected internal set; }

		/// <summary>
		/// For detailed positions the accumulated commissions count as realized only once the
		/// position is flat. OpenCommissions reports the same total while volume is open, so
		/// exactly one of the two carries it.
		/// </summary>
		public double RealizedCommissions
		{
			get
			{
				if (!IsDetailed)
					return _preCalcRealizedCommissions;

				if (Net.Volume != 0) return 0;
				return _commissions;
			}
		}

		public double OpenCommissions
		{
			get
			{
				if (!IsDetailed)
					return _preCalcOpenCommissions;

				if (Net.Volume == 0) return 0;
				return _commissions;
			}
		}

		public double CurrencyMaintenanceMargin { get; private set; }
		public double MaintenanceMargin => CurrencyMaintenanceMargin * CurrencyRate;

		public double CurrencyInitialMargin { get; private set; }
		public double InitialMargin => CurrencyInitialMargin * CurrencyRate;

		public string DisplayContractSymbol => Contract.Symbol;
		/// <summary>
		/// Drawn from a shared counter at construction, so each instance gets a new ID.
		/// </summary>
		public PositionID ID { get; } = PositionID.CreateNext();
		public IList<PositionFill> Fills { get; } = new List<PositionFill>();
		public Contract PositionContract => Contract;

		public double MarketPrice => GetWorstPrice(GetLastPrice());

		protected double PnLMarketPrice => GetWorstPrice(GetLastPrice(), true);
		internal Pair Pair { get; set; }
		public DateTime CutOff { get; internal set; } = DateTime.MinValue;
		/// <summary>
		/// Business day of the local cutoff time, using the base contract's day close.
		/// </summary>
		internal DateTime CutOffTradeDate => GetBusinessDay.Get(CutOff.ToLocalTime(),
			Contract.BaseContract.DayClose, TimeSpan.Zero);
		internal long Revision { get; set; } = long.MinValue;
		public bool IsFlat => Net.Volume == 0;
		/// <summary>
		/// Starts from previous volume times price times size, which is zero for marginal
		/// contracts. Non-options then add the move to the settlement, rounded to 7 decimals, when
		/// the settlement is nonzero; e.g. Prev 3 @ 100, size 10 and settlement 101 give 3000 + 1 *
		/// 10 * 3 = 3030.
		/// </summary>
		public double CurrencyPrevGain
		{
			get
			{
				double prevGain = Contract.IsMarginal ? 0 : Prev.Volume * Prev.Price * ContractSize;

				if (Contract.IsOption)
					return prevGain;

				return GetLastPriceForSettle()
					.Where(p => Math.Abs(p.Settlement) > float.Epsilon)
					.Map(p =>
						prevGain + (Math.Round(p.Settlement, 7) - Prev.Price) * ContractSize * Prev.Volume)
					.IfNone(prevGain);
			}
		}

		public double PrevGain => CurrencyPrevGain * CurrencyRate;

		/// <summary>
		/// Contract currency price over base currency price, e.g. 1.2 / 1.0 = 1.2. Applied to every
		/// Currency* figure.
		/// </summary>
		private double CurrencyRate => Contract.Currency.CurrentPrice / Account.BaseCurrency.CurrentPrice;

		/// <summary>
		/// Detailed positions show realized gain only once flat, as size times (short average -
		/// long average) times long volume; e.g. 2 bought @ 100 and 2 sold @ 105 with size 10 give
		/// 100.
		/// </summary>
		public double CurrencyNetGain
		{
			get
			{
				if (!IsDetailed)
					return _preCalcCurrencyNetGain;

				if (Net.Volume != 0) return 0;
				return ContractSize * (Short.Price - Long.Price) * Long.Volume;
			}
		}

		/// <summary>
		/// Commissions are subtracted after the currency conversion, not converted with the gain.
		/// </summary>
		public double NetGain => CurrencyNetGain * CurrencyRate - RealizedCommissions;

		/// <summary>
		/// Zero when there is no current price or the chosen price is zero.
		/// </summary>
		public double CurrencyOTE => GetLastOpenCurrencyGain().IfNone(0);
		public double OTE => CurrencyOTE * CurrencyRate - OpenCommissions;

		public VolPrice Long { get; internal set; } = VolPriceFactory.Create();
		public VolPrice Short { get; internal set; } = VolPriceFactory.Create();
		public VolPrice Net { get; internal set; } = VolPriceFactory.Create();
		public VolPrice Prev { get; set; } = VolPriceFactory.Create();

		public double CurrencyGain => CurrencyNetGain + CurrencyOTE;

		public double Gain => NetGain + OTE;

		public double CurrencySettlePnL => GetSettleOpenCurrencyGain().IfNone(0);
		public double SettlePnL => CurrencySettlePnL * CurrencyRate;

		public double CurrencyHypoPnL => GetWorstOpenCurrencyGain().IfNone(0);
		public double HypoPnL => CurrencyHypoPnL * CurrencyRate;

		#endregion

		#region Revursion

		/// <summary>
		/// For average positions this can re-sum realized gain and commissions over the account's
		/// flat detailed positions for this contract. It takes open commissions from the valid open
		/// detailed position, and sets each margin to absolute net volume times the per-contract
		/// margin when the position is charged. Detailed positions only flag the account for
		/// P&amp;L recalculation.
		/// </summary>
		internal void PreCalculateAverage(bool recalcRealized)
		{
			if (!IsDetailed)
			{
				if (recalcRealized)
				{
					var closedPositions = Account.DetailedPositions.Get(Contract)
						.Where(pos => pos.Net.Volume == 0)
						.ToList();
					_preCalcCurrencyNetGain = closedPositions.Sum(pos => pos.CurrencyNetGain);
					_preCalcRealizedCommissions = closedPositions.Sum(pos => pos.RealizedCommissions);
				}
				_preCalcOpenCommissions =
					Account.DetailedPositions.LookupValidOpenPosition(Contract)
						.Map(opened => opened.OpenCommissions)
						.IfNone(0);

				CurrencyMaintenanceMargin = WillBeCharged() ? Math.Abs(Net.Volume) * GetMaintenanceMargin() : 0;
				CurrencyInitialMargin = WillBeCharged() ? Math.Abs(Net.Volume) * GetInitialMargin() : 0;
			}

			Account.NeedToRecalcPL = true;
		}

		/// <summary>
		/// Rebuilds the position from scratch, running PreCalculateAverage after each fill rather
		/// than once at the end.
		/// </summary>
		internal void RecalcPosition(IReadOnlyList<PositionFill> fills)
		{
			ClearFills();

			foreach (var fill in fills)
			{
				AddFill(fill);
				PreCalculateAverage(true);
			}
		}

		/// <summary>
		/// Average positions keep Net and their commissions, because their Net is set from position
		/// messages rather than from fills.
		/// </summary>
		internal void ClearFills()
		{
			Fills.Clear();
			Long = VolPriceFactory.Create();
			Short = VolPriceFactory.Create();
			if (IsDetailed)
			{
				Net = VolPriceFactory.Create();
				_commissions = 0;
			}
		}

		/// <summary>
		/// Positive quantities raise Long, and negative ones raise Short by their absolute size.
		/// Average positions stop after recording the fill. Detailed ones also accrue commission,
		/// rebuild Net and reprice every fill.
		/// </summary>
		internal void AddFill(PositionFill fill)
		{
			var fillPositionFill = fill as FillPositionFill;
			if (fillPositionFill != null)
			{
				Date = fillPositionFill.SourceFill.Timestamp;
			}
			if (fill.Quantity > 0)
			{
				Long = AverageTotal(Long, fill.Quantity, fill);
			}
			else
			{
				Short = AverageTotal(Short, -fill.Quantity, fill);
			}

			Fills.Add(fill);
			if (!IsDetailed)
			{
				return;
			}

			var fillCommission = fill as FillPositionFill;
			if (fillCommission != null)
			{
				// Commission is prorated to this fill's share of its source fill; e.g. commission
				// 5 on a 10-lot source and a 4-lot fill give 2.
				_commissions += fillCommission.SourceFill.CommissionInBaseCurrency 
										* fillCommission.AbsQuantity / 
										fillCommission.SourceFill.Quantity;
			}

			Net = VolPriceFactory.Create(Long.Volume - Short.Volume,
				Long.Price + Short.Price, Net.Timestamp);

			// Every stored fill takes its side's current average, so earlier fill prices change as
			// later fills arrive.
			foreach (var filledPosition in Fills)
			{
				filledPosition.Price = filledPosition.Quantity > 0 ? Long.Price : Short.Price;
			}
		}

		/// <summary>
		/// For shorts a higher price is worse, otherwise a lower one; a zero candidate never
		/// counts.
		/// </summary>
		private bool IsWorst(double target, double potential)
		{
			if (potential.IsZero()) return false;
			if (Net.Volume < 0)
			{
				return potential > target;
			}

			return potential < target;
		}

		/// <summary>
		/// Inside the session it starts from the ask for shorts and the bid otherwise. It switches
		/// to the last trade when that quote is zero or the last trade is worse. It then switches
		/// to pending settlement when the price is still zero or the last trade predates
		/// settlement; bid and ask keep MaxValue, so that date test never replaces them. Outside
		/// the session it takes pending settlement, then last, then zero. PnLOnly prices are
		/// skipped unless forPnL is set.
		/// </summary>
		private double GetWorstPrice(Option<Price> price, bool forPnL = false)
		{
			var priceValue = 0.0;

			price.Where(p => forPnL || !p.PnLOnly)
				.IfSome(p =>
				{
					if (Contract.IsNowInsideSession())
					{
						priceValue = Net.Volume < 0 ? p.AskPrice : p.BidPrice;
						var dateTime = DateTime.MaxValue;
						if (priceValue.IsZero() || IsWorst(priceValue, p.LastPrice))
						{
							priceValue = p.LastPrice;
							dateTime = p.LastDateTime;
						}

						if (priceValue.IsZero() || dateTime < p.SettlementDateTime)
						{
							priceValue = p.PendingSettlement;
						}
					}
					else if (!p.PendingSettlement.EqualDouble(0))
					{
						priceValue = p.PendingSettlement;
					}
					else if (!p.LastPrice.EqualDouble(0))
					{
						priceValue = p.LastPrice;
					}
					else
					{
						priceValue = 0;
					}
				});

			// No usable price falls back to the net price, or to zero when flat.
			if (priceValue.IsZero())
			{
				return Net.Volume != 0 ? Net.Price : 0;
			}

			var tickSize = Contract.GetPreciseTickSize();
			// E.g. 100.07 with tick 0.25: 400.28 rounds to 400, giving 100.0.
			return Math.Round(priceValue / tickSize) * tickSize;
		}

		private Option<double> GetSettleOpenCurrencyGain()
		{
			// Options have no settle P&L, so CurrencySettlePnL is 0 for them.
			if (Contract.IsOption) return None;

			Option<Price> lastPrice = GetLastPriceForSettle();
			Option<double> settlement = lastPrice.Map(_ => _.Settlement);
			Option<double> roundedSettlement = settlement.Map(_ => Math.Round(_, 7));

			return roundedSettlement.Map(GetCurrencyGain);
		}

		private Option<double> GetLastOpenCurrencyGain()
		{
			Option<double> currencyGainPrice = GetLastCurrencyGainPrice();
			// A zero price is treated as no price, so OTE becomes 0 instead of a loss of the whole
			// net price.
			currencyGainPrice = currencyGainPrice.Where(price => !price.IsZero());
			return currencyGainPrice.Map(GetCurrencyGain);
		}

		private Option<double> GetWorstOpenCurrencyGain()
		{
			Option<double> currencyGainPrice = GetWorstCurrencyGainPrice();
			currencyGainPrice = currencyGainPrice.Where(price => !price.IsZero());
			return currencyGainPrice.Map(GetCurrencyGain);
		}

		/// <summary>
		/// E.g. Net 2 @ 100, price 101 and size 50 give 50 * 1 * 2 = 100.
		/// </summary>
		private double GetCurrencyGain(double price)
		{
			return ContractSize * (price - Net.Price) * Net.Volume;
		}

		private Option<double> GetLastCurrencyGainPrice()
		{
			// For an option, any current price yields the mode-dependent closing price.
			if (Contract.IsOption)
			{
				return Contract.CurrentPrice.Map(_ => ClosingPrice);
			}

			// Inside the session this uses the last trade, or the settlement when the last trade
			// is zero. Outside the session it uses the PnL worst price. Both are rounded to the
			// tick size.
			return Contract.IsNowInsideSession()
				? GetLastPrice()
					.Map(lp => Math.Abs(lp.LastPrice) < float.Epsilon ? lp.Settlement : lp.LastPrice)
					.Map(RoundToTickSize)
				: RoundToTickSize(PnLMarketPrice);
		}

		private Option<double> GetWorstCurrencyGainPrice()
		{
			// Non-options always yield a value here; a zero price is filtered out by the caller.
			return !Contract.IsOption
				? Math.Round(PnLMarketPrice / Contract.TickSize) * Contract.TickSize
				: Contract.CurrentPrice.Map(_ => ClosingPrice);
		}

		private Option<Price> GetLastPrice()
		{
			return Contract.CurrentPrice;
		}

		private Option<Price> GetLastPriceForSettle()
		{
			return Contract.CurrentPrice;
		}

		/// <summary>
		/// A fill is after cutoff when it is more than 100 ms later (200 ms for compound contracts)
		/// or falls on a later trade date. E.g. 150 ms after cutoff counts for a simple contract,
		/// but for a compound one it counts only if the trade date is later.
		/// </summary>
		internal bool IsAfterCutOff(Fill fill)
		{
			var orderLatency = fill.Timestamp - CutOff;
			var delta = fill.Order?.Contract != null && fill.Order.Contract.IsCompound ? 200 : 100;
			return orderLatency.TotalMilliseconds > delta || 
			       CutOffTradeDate < fill.TradeDate;
		}

		#endregion

		#region Helper Funcs

		private double GetInitialMargin()
		{
			if (Net.Volume == 0) return 0;

			return ContractMarginFuncs.GetInitialMargin(Contract, Account);
		}

		private double GetMaintenanceMargin()
		{
			if (Net.Volume == 0) return 0;

			return ContractMarginFuncs.GetMaintenanceMargin(Contract, Account);
		}

		/// <summary>
		/// Non-options are always charged; options only when short.
		/// </summary>
		private bool WillBeCharged()
		{
			return Contract.IsOption && Net.Volume < 0 || !Contract.IsOption;
		}

		/// <summary>
		/// Volume-weighted average: 2 @ 100 plus 3 @ 105 give 5 @ 103.
		/// </summary>
		private static VolPrice AverageTotal(VolPrice orig, int chgQty, PositionFill fill)
		{
			return VolPriceFactory.Create(orig.Volume + chgQty,
				(orig.Volume * orig.Price + chgQty * fill.Price) / (orig.Volume + chgQty), orig.Timestamp);
		}

		private double RoundToTickSize(double price)
		{
			return Math.Round(price / Contract.TickSize) * Contract.TickSize;
		}

		internal enum PriceMode
		{
			Last,
			Settle,
			Worst
		}

		#endregion

		private readonly Func<OptionsPLCalculationMode> _getPlMode;
		/// <summary>
		/// Only detailed positions use this; the three precalculated values below are read only by
		/// average positions.
		/// </summary>
		private double _commissions;
		private double _preCalcCurrencyNetGain;
		private double _preCalcOpenCommissions;
		private double _preCalcRealizedCommissions;
	}
}
