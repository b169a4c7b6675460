/*
 * Holds one trading account: its identity and settings, cash balances per currency plus a total
 * balance, and average and detailed position lists. P/L is rebuilt lazily. Reading Balances or
 * TotalBalance calls RefreshPL, which rebuilds the balances from the average positions only while
 * NeedToRecalcPL is set. Cash and statement messages update one currency balance and then
 * recompute the total's statement net liquidating value, converting each currency to BaseCurrency
 * by the ratio of current prices. A margined account that has a root takes its risk limit settings
 * from that root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Impl.Balances;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Positions;
using BRIRETO.Api.Impl.Traders;
using BRIRETO.Api.ClearingHouses;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Msgs.Accounts;
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using BRIRETO.Api.Msgs.Order.Received.Risk;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.Risk;

using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;
using static BRIRETO.Domain.Common.Tools;

namespace BRIRETO.Api.Impl.Accounts
{
	/// <summary>
	/// Ordering and hash code both come from ID alone, so renaming Spec never moves an account in a
	/// sorted or hashed collection.
	/// </summary>
	internal class Account : IComparable<Account>
	{

		public AccountID ID { get; }

		public string Spec { get; set; }

		public ClearingHouse ClearingHouse { get; private set; }

		public AccountType Type { get; }

		readonly IDictionary<ICurrency, Balance> _balances = new Dictionary<ICurrency, Balance>();
		public IReadOnlyDictionary<ICurrency, Balance> Balances
		{
			get
			{
				RefreshPL();
				// Returns a new dictionary, so callers cannot add or remove entries in the
				// internal map, but the Balance objects in it are the same live instances.
				return _balances.ToDictionary(pair => pair.Key, pair => pair.Value);
			}
		}

		public bool IsReadOnly { get; private set; }

		readonly Balance _totalBalance;
		public Balance TotalBalance
		{
			get
			{
				RefreshPL();
				return _totalBalance;
			}
		}

		public AvgPositionList AvgPositions { get; }
		public DetailedPositionList DetailedPositions { get; }
		public Option<Trader> Trader { get; private set; }

		/// <summary>
		/// Starts signaled and is used as a lock: RefreshPL takes it with WaitOne and releases it
		/// with Set in finally, so only one rebuild runs at a time.
		/// </summary>
		readonly AutoResetEvent _recalculating = new AutoResetEvent(true);

		internal const int PortfolioRiskProvider = 8;
		readonly bool _isMargined;
		readonly IApiLog _log;
		RiskLimitsType _riskLimitsType;
		public RiskLimitsType RiskLimitsType
		{
			// For a margined account with a root, the root's stored value wins, while the private
			// setter still writes this account's own field.
			get => _isMargined && Root.IsSome ? Root.ValueUnsafe()._riskLimitsType : _riskLimitsType;
			private set => _riskLimitsType = value;
		}
		bool _isComplianceRiskLimit;
		public bool IsComplianceRiskLimit
		{
			get => _isMargined && Root.IsSome ? Root.ValueUnsafe()._isComplianceRiskLimit : _isComplianceRiskLimit;
			private set => _isComplianceRiskLimit = value;
		}

		public bool FrozenRisks { get; internal set; }

		public PostAllocationPermission PostAllocationPermission { get; }

		public bool IsAllowPostAllocation => PostAllocationPermission != PostAllocationPermission.None;

		public AccountList Subaccounts { get; } = new AccountList();
		public Option<Account> Root
		{
			get => _root;
			set
			{
				// Only a different root clears Subaccounts; assigning the current root again keeps
				// them.
				if (_root != value)
				{
					_root = value;
					Subaccounts.Clear();
				}
			}
		}
		public int RiskProviderId { get; private set; }

		Option<Account> _root = None;
		public MarginAccountType MarginAccountType { get; private set; }
		public bool MarginCallExempt { get; private set; }
		public int MarginDisplayPercentage { get; private set; }
		/// <summary>
		/// A percentage of 150 gives a scale of 1.5; when NullifyZero yields null the scale falls
		/// back to 100, giving 1.0.
		/// </summary>
		public double MarginScale => (MarginDisplayPercentage.NullifyZero() ?? 100) / 100d;

		public ICurrency BaseCurrency { get; }

		internal Account(
			AccountID id,
			string spec,
			AccountType type,
			PostAllocationPermission postAllocationPermission,
			bool isMargined,
			bool marginCallExempt,
			int marginDisplayPercentage,
			MarginAccountType marginAccountType,
			int riskProviderId,
			Option<Trader> trader,
			ClearingHouse clearingHouse,
			ICurrency baseCurrency,
			ICurrency defaultCurrency,
			bool isReadOnly,
			Func<BRIRETO.Api.Options.OptionsPLCalculationMode> getPLMode,
			IApiLog log)
		{
			ID = id;
			Spec = spec ?? throw new ArgumentNullException(nameof(spec));
			_isMargined = isMargined;
			_log = log;
			RiskProviderId = riskProviderId;
			PostAllocationPermission = postAllocationPermission;
			MarginCallExempt = marginCallExempt;
			MarginDisplayPercentage = marginDisplayPercentage;
			MarginAccountType = marginAccountType;
			Trader = trader;
			ClearingHouse = clearingHouse;
			BaseCurrency = baseCurrency;
			Type = type;
			IsReadOnly = isReadOnly;
			// The total is kept in defaultCurrency, which can differ from BaseCurrency, the
			// currency used for net liquidation conversions.
			_totalBalance = new Balance(defaultCurrency, this);
			AvgPositions = new AvgPositionList(this, getPLMode);
			DetailedPositions = new DetailedPositionList(this, getPLMode, _log);
		}

		/// <summary>
		/// Type, BaseCurrency, PostAllocationPermission and the margined flag stay as set in the
		/// constructor, and this does not set NeedToRecalcPL.
		/// </summary>
		internal void Update(AccountMsg accountMsg, Trader trader, ClearingHouse clearingHouse)
		{
			Trader = trader;
			ClearingHouse = clearingHouse;
			Spec = accountMsg.Spec;
			IsReadOnly = accountMsg.IsReadOnly;
			RiskProviderId = accountMsg.RiskProviderID;
			MarginAccountType = accountMsg.MarginAccountType;
			MarginCallExempt = accountMsg.MarginCallExempt;
			MarginDisplayPercentage = accountMsg.MarginDisplayPercentage;
		}

		internal void Update(RiskLimitsType riskType, bool compliance)
		{
			RiskLimitsType = riskType;
			IsComplianceRiskLimit = compliance;
		}

		/// <summary>
		/// Starts true, so the first read of Balances or TotalBalance triggers a full rebuild.
		/// </summary>
		internal bool NeedToRecalcPL { get; set; } = true;

		internal bool UpdateBalance(ICurrency cur, CashBalanceMsg cashBalanceMsg, DateTime date)
		{
			// Skips creating an empty balance for an unknown non-default currency whose amount is
			// effectively zero; known or default currencies always go on.
			if (!_balances.ContainsKey(cur) && !cur.IsDefault && Math.Abs(cashBalanceMsg.Amount) < float.Epsilon)
			{
				return false;
			}
			// A false result from Balance.Update leaves the total untouched, and the caller sees
			// false.
			if (!GetCurrencyBalance(_balances, cur, this).Update(cashBalanceMsg))
			{
				return false;
			}
			RefreshTotalBalance();
			return true;
		}

		internal bool UpdateStatementBalance(ICurrency cur, StatementBalanceMsg balanceMsg)
		{
			if (!_balances.ContainsKey(cur) && !cur.IsDefault && Math.Abs(balanceMsg.NetLiquidatingValue) < float.Epsilon)
			{
				return false;
			}

			var currencyBalance = GetCurrencyBalance(_balances, cur, this);
			if (!currencyBalance.Update(balanceMsg))
			{
				return false;
			}

			// Unlike UpdateBalance, this does not re-sum the total's cash; it only recomputes the
			// statement net liquidating values.
			RecalculateStatementNetLiq(_totalBalance, _balances, AvgPositions.Values.ToList(), BaseCurrency);

			return true;
		}

		internal void UpdatePortfolioMargin(PortfolioMarginMsg marginMsg)
		{
			_totalBalance.PortfolioMargin.Update(marginMsg, MarginScale);
		}

		internal void RefreshPL()
		{
			_recalculating.WaitOne();
			try
			{
				// Returning here still runs the finally block, so the event is released.
				if (!NeedToRecalcPL)
				{
					return;
				}
				// The flag is cleared before the rebuild, so a change flagged during the rebuild
				// causes another rebuild on the next read.
				NeedToRecalcPL = false;

				// Balances are cleared but kept in the map; each average position then adds its
				// currency part to its currency's balance, created if missing, and its other part
				// to the total.
				_balances.Values.ForEach(b => { b.Clear(); });
				_totalBalance.Clear();

				foreach (var avgPosition in AvgPositions)
				{
					var ccy = avgPosition.Key.Currency;
					GetCurrencyBalance(_balances, ccy, this).AddPositionCurrency(avgPosition.Value);
					_totalBalance.AddPositionNonCurrency(avgPosition.Value);
				}
				RecalculateStatementNetLiq(_totalBalance, _balances, AvgPositions.Values.ToList(), BaseCurrency);
			}
			finally
			{
				_recalculating.Set();
			}
		}

		static void RecalculateStatementNetLiq(
			Balance totalBalance,
			IDictionary<ICurrency, Balance> balances,
			IReadOnlyList<Position> avgPositions,
			ICurrency baseCurrency)
		{
			// Balances that have a statement keep their own StatementNetLiq; only the others are
			// recomputed from cash and positions.
			var (withStatement, withoutStatement) = balances.Values.Bifurcate(balance => balance.HasStatement);
			totalBalance.StatementNetLiq = GetTotalBalanceStatementNetLiq(avgPositions, baseCurrency, withStatement, withoutStatement);
			foreach (var balance in withoutStatement)
			{
				balance.StatementNetLiq = GetCurrencyBalanceStatementNetLiq(balance, GetCurrencyPositions(avgPositions, balance.Currency.ID).ToList());
			}
		}

		static double? GetTotalBalanceStatementNetLiq(IReadOnlyList<Position> avgPositions, ICurrency baseCurrency, IEnumerable<Balance> withStatement, IEnumerable<Balance> withoutStatement)
		{
			// The nullable Sum skips null products, so an empty or all-null group adds 0 rather
			// than null.
			var netLiqFromBalancesWithStatement = withStatement.Sum(b => b.StatementNetLiq * b.StatementNetLiqRate);
			var netLiqFromBalancesWithoutStatement = withoutStatement.Sum(balance =>
			{
				var positions = GetCurrencyPositions(avgPositions, balance.Currency.ID).ToList();
				// Cash at the positions' active day is converted to the base currency, and each
				// position's PrevGain is added to it.
				var netLiqByCash = StatementNetLiqFromCash(baseCurrency, balance.GetCashAt(GetPositionsActiveDay(positions)), balance);
				var netLiqByPnL = positions.Sum(position => position.PrevGain);
				return netLiqByCash + netLiqByPnL;
			});

			return netLiqFromBalancesWithStatement + netLiqFromBalancesWithoutStatement;
		}

		static double? GetCurrencyBalanceStatementNetLiq(Balance balance, List<Position> positions)
		{
			// Stays in the balance's own currency; a null cash value makes the result null.
			var netLiqByCash = balance.GetCashAt(GetPositionsActiveDay(positions));
			var netLiqByPnL = positions.Sum(position => position.CurrencyPrevGain);
			return netLiqByCash + netLiqByPnL;
		}

		static DateTime GetPositionsActiveDay(List<Position> positions)
		{
			// Takes the earliest business day among the positions, based on local DateTime.Now;
			// with no positions it is DateTime.MaxValue.
			return positions.Select(position => GetBusinessDay.Get(DateTime.Now, position.Contract.BaseContract.DayClose, TimeSpan.Zero)).OptionalMin().IfNone(DateTime.MaxValue);
		}

		static IEnumerable<Position> GetCurrencyPositions(IReadOnlyList<Position> avgPositions, CurrencyID currencyID)
		{
			return avgPositions.Where(position => position.Contract.Currency.ID == currencyID);
		}

		static double? StatementNetLiqFromCash(ICurrency baseCurrency, double? cash, Balance balance)
		{
			if (!cash.HasValue)
			{
				// Missing cash adds zero to the total instead of nulling it.
				return 0;
			}
			var balanceCurrencyRate = GetBalanceCurrencyRate(baseCurrency, balance);
			return cash * balanceCurrencyRate;

		}

		/// <summary>
		/// With a balance currency price of 1.25 and a base price of 1.0 the rate is 1.25, so cash
		/// of 100 converts to 125.
		/// </summary>
		static double GetBalanceCurrencyRate(ICurrency baseCurrency, Balance balance) => balance.Currency.CurrentPrice / baseCurrency.CurrentPrice;


		internal void RefreshTotalBalance()
		{
			// Net liquidating value is rebuilt from zero by adding every currency balance,
			// converted to BaseCurrency.
			_totalBalance.ClearNetLiquidatingValue();
			_balances.Values.ToList().ForEach(balance =>
			{
				_totalBalance.UpdateSumTotal(balance, BaseCurrency);
			});
			RecalculateStatementNetLiq(_totalBalance, _balances, AvgPositions.Values.ToList(), BaseCurrency);
		}

		/// <summary>
		/// Adds an empty Balance to the passed dictionary on first use, so later lookups return
		/// that same instance.
		/// </summary>
		static Balance GetCurrencyBalance(IDictionary<ICurrency, Balance> balances, ICurrency cur, Account account)
		{
			if (!balances.ContainsKey(cur))
			{
				balances.Add(cur, new Balance(cur, account));
			}
			return balances[cur];
		}

		/// <summary>
		/// Does not call RefreshPL, so a balance that only a rebuild would create may not exist
		/// yet.
		/// </summary>
		internal bool ContainsBalance(ICurrency cy) => _balances.ContainsKey(cy);

		public int CompareTo(Account other) => ID.CompareTo(other.ID);

		public override string ToString() => Spec;

		public override int GetHashCode() => ID.GetHashCode();
	}
}
