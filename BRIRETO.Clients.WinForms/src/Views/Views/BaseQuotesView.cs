/*
 * Builds a contract grid: the constructor registers top-level columns plus nested sub-views for
 * price, greeks, base contract and browsable contract, and the overridden Transform takes a column
 * and returns a replacement, the same column, or null. Transform scales Theta, Rho and Gamma by a
 * power of ten, and rewraps most double columns so they format as prices of their contract. It
 * also gates columns behind AssetClassConditions checks chosen by title and type. The nested
 * column classes all read the static CustomPriceFormat, which is fetched from global config on
 * every access.
 */
using System;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Subscriptions.Greeks;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.Tools.ColumnStyles;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Views;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.WinForms.Views.Views
{
	public class BaseQuotesView : ExtView<IContract>
	{
		/// <summary>
		/// Formats the tick size with the contract's own PriceToString, so it reads in the same
		/// price notation as that contract's quotes rather than as a raw double.
		/// </summary>
		public class TickColumn : ExtView<IContract>.Column<double>
		{
			public TickColumn()
				: base("Tick Size", c => c.TickSize) { }

			public override string GetString(IContract item)
			{
				return item.PriceToString(item.TickSize);
			}
		}

		public class ExpireTimespanFormatter : Formatter<DateTime>
		{
			public override string Format(DateTime value)
			{
				// DateTime.MinValue marks "no time" and shows as an empty cell; any other value
				// uses the culture's short time pattern "t".
				if (value == DateTime.MinValue) return "";
				return value.ToString("t");
			}
		}

		public class SymbolColumn : ThisColumn<IContract>
		{
			public SymbolColumn()
				: base("Symbol", ColumnStyles.Contract) { }
		}

		public BaseQuotesView()
			: base(Singleton<SymbolColumn>.Instance, Singleton<SymbolColumn>.Instance)
		{
			AddColumns(
				new ExtView<IContract>.Column<string>("Description", c => c?.Description?.ToUpper() ?? ""),
				new ExtView<IContract>.Column<string>("Contract Type", OptionsHelper.GetContractKindString, false)
			);

			AddView<IPrice>(
				new ExtView<IContract>.Column<IPrice>("Price", c =>
				{
					// Plain contracts, and compound contracts that can be subscribed to, show
					// their own CurrentPrice; only non-subscribable compounds build a price from
					// their legs.
					if (!c.IsCompound || c.IsSubscribable)
						return c.CurrentPrice;

					// Legs without a current price are dropped before combining, and ValueUnsafe
					// unwraps the result without checking that it holds a value.
					return CompoundPrice.Create(c.Legs.Select(l => l.Contract.CurrentPrice).WhereNotNull().ToList()).ValueUnsafe();
				}), Singleton<PriceView>.Instance);

			AddView<IGreeks>(
				new ExtView<IContract>.Column<IGreeks>("Greeks", c => c.Greeks),
				Singleton<GreeksView>.Instance);

			AddColumns(
				AssetClassConditions.HasBaseSymbol(new ExtView<IContract>.Column<string>("Base Contract", c => c.BaseSymbol)),
				AssetClassConditions.HasExpiration(new ExtView<IContract>.Column<DateTime>("Expires", Singleton<ShortDateFormatter>.Instance, c => c.ExpirationDate))
			);

			AddView<IBaseContract>(
				new ExtView<IContract>.Column<IBaseContract>("Base", c => c.BaseContract),
				new BaseContractView());

			AddColumns(
				new TickColumn(),
				new ExtView<IContract>.Column<double>("Per Point", new StringFormatter<double>("0.##"), c => c.ContractSize),
				AssetClassConditions.OnlyFx(new UsdPipValueColumn()),
				AssetClassConditions.OnlyFx(new MarginRequiredColumn())
			);

			AddView<BrowsableContract>(
				new ExtView<IContract>.Column<BrowsableContract>("BrowsableContract", BrowsableContractFactory.CreateBrowsableContract),
				new BaseBrowsableContractView());
		}

		protected override IColumn<IContract> Transform(IColumn<IContract> col)
		{

			// Theta and Rho are shown multiplied by 10^power and Gamma divided by it; with a power
			// of 2, a theta of 0.05 displays as 5 and a gamma of 300 as 3.
			if (col.Title == "Theta")
			{
				return new CustomPriceMultiplierColumn(col as Column<IContract, double>);
			}
			else if (col.Title == "Rho")
			{
				return new CustomPriceMultiplierColumn(col as Column<IContract, double>);
			}
			else if (col.Title == "Gamma")
			{
				return new CustomInvPriceMultiplierColumn(col as Column<IContract, double>);
			}

			if (col.Type == typeof(double))
			{
				if (col.Title == "Chg%")
				{
					// Chg% keeps its existing formatting and is only gated by HasLastPrice.
					return AssetClassConditions.HasLastPrice(col as Column<IContract, double>);
				}
				else if ((col.Title != "Close") && (col.Title.IndexOf("Margin") == -1) && (col.Title != "USD Pip Value"))
				{
					Column<IContract, double> c = col as Column<IContract, double>;
					// The price formatter replaces the column's formatting only when it still uses
					// the default formatter, so columns with their own formatter keep it.
					if (c == null || c.Style.Formatter == Column<IContract, double>.DefaultStyle.Formatter)
						col = new CustomPriceColumnDouble(col as Column<IContract, double>);

					// These wraps stack in order: Open is first wrapped by NonFx and then by
					// HasOHLC, and Chg and Last get HasLastPrice on top of the price formatting.
					if (col.Title == "Open")
						col = AssetClassConditions.NonFx((Column<IContract, double>)col);
					if (col.Title == "Prior Settle")
						col = AssetClassConditions.FuturesOnly((Column<IContract, double>)col);
					if (col.Title == "Prelim Settle")
						col = AssetClassConditions.FuturesOnly((Column<IContract, double>)col);

					if (col.Title == "Open" || col.Title == "High" || col.Title == "Low")
						col = AssetClassConditions.HasOHLC((Column<IContract, double>)col);
					if (col.Title == "Chg" || col.Title == "Last")
						col = AssetClassConditions.HasLastPrice((Column<IContract, double>)col);

					return col;
				}
			}
			else if (col.Type == typeof(int))
			{
				// Int columns whose titles end in "Size" or "Vol" are gated by HasBidAsk for
				// Bid/Ask titles and by NonFx otherwise.
				if (col.Title.EndsWith("Size") || col.Title.EndsWith("Vol"))
				{
					if (col.Title.StartsWith("Ask") || col.Title.StartsWith("Bid"))
						return AssetClassConditions.HasBidAsk(col as Column<IContract, int>);

					return AssetClassConditions.NonFx(col as Column<IContract, int>);
				}
			}

			if (col.Title == "Open Interest")
			{
				return AssetClassConditions.HasOpenInterest(col as Column<IContract, int>);
			}

			// Null is returned for these three base columns and for "Symbols" instead of a column.
			if (col.FullTitle == "Base.Symbol") return null;
			if (col.FullTitle == "Base.Description") return null;
			if (col.FullTitle == "Base.Tick Size") return null;
			if (col.Title == "Symbols") return null;

			return col;
		}

		private class UsdPipValueColumn : Column<IContract, double>
		{
			public const string title = "USD Pip Value";

			public UsdPipValueColumn()
				: base("USD Pip Value", new StringFormatter<double>("f2"), NoField) { }

			public override double Get(IContract item)
			{
				// A null row yields NaN rather than throwing.
				if (item == null) return double.NaN;
				return GetPip(item);
			}

			private static double GetPip(IContract contract)
			{
				// A zero currency price yields NaN instead of 0; otherwise, for example, size
				// 100000 × tick 0.0001 × currency price 1.25 gives 12.5.
				if (contract.Currency.CurrentPrice == 0) return double.NaN;
				return contract.ContractSize * contract.TickSize * contract.Currency.CurrentPrice;
			}
		}

		private class MarginRequiredColumn : Column<IContract, double>
		{
			public MarginRequiredColumn()
				: base("$ Margin Required", new StringFormatter<double>("f2"), NoField) { }

			public override double Get(IContract item)
			{
				// The exact-zero test is followed by GFTools.EqualDouble, so prices equal to zero
				// under that helper's comparison also yield NaN.
				if (item != null && item.Currency.CurrentPrice != 0)
				{
					double value = item.Currency.CurrentPrice;
					if (!GFTools.EqualDouble(value, 0))
					{
						// Margin comes from GetInitialMargin with a null account, is scaled by the
						// currency price and rounded to a whole number.
						return Math.Round(value * item.GetInitialMargin((IAccount)null));
					}
				}
				return double.NaN;
			}
		}

		public class CustomPriceColumnDouble : Column<IContract, double>
		{
			/// <summary>
			/// The wrapped column is kept so its own text can decide whether the cell is blank.
			/// </summary>
			private readonly Column<IContract, double> _inner;

			public CustomPriceColumnDouble(Column<IContract, double> copy)
				: base(copy)
			{
				_inner = copy;
			}

			public override string GetString(IContract item)
			{
				// If the wrapped column renders empty, the cell stays empty; otherwise the value
				// goes through CustomPriceFormat when set, else the contract's PriceToString.
				if (item == null || string.IsNullOrEmpty(_inner.GetString(item))) return "";
				if (CustomPriceFormat == null)
					return item.PriceToString(Get(item));

				return CustomPriceFormat.PriceToString(item, Get(item));
			}
		}

		public class CustomPriceMultiplierColumn : Column<IContract, double>
		{
			private readonly Column<IContract, double> _inner;

			public CustomPriceMultiplierColumn(Column<IContract, double> copy)
				: base(copy)
			{
				_inner = copy;
			}

			public override string GetString(IContract item)
			{
				if (item == null || string.IsNullOrEmpty(_inner.GetString(item))) return "";
				// Scaling is applied only for display; the wrapped column's formatter then formats
				// the scaled value.
				return _inner.Style.Formatter.Format(Get(item) * Math.Pow(10, GetPower(item)));
			}

			private static int GetPower(IContract item)
			{
				// Uses the per-symbol multiplier from CustomPriceFormat, falling back to the
				// contract's PriceMultiplier when the format or its entry for the symbol is null.
				return CustomPriceFormat?[item.Symbol]?.Multiplier ?? item.PriceMultiplier;
			}
		}

		public class CustomInvPriceMultiplierColumn : Column<IContract, double>
		{
			private readonly Column<IContract, double> _inner;

			public CustomInvPriceMultiplierColumn(Column<IContract, double> copy)
				: base(copy)
			{
				_inner = copy;
			}

			public override string GetString(IContract item)
			{
				if (item == null || string.IsNullOrEmpty(_inner.GetString(item))) return "";
				// The negative exponent divides by 10^power.
				return _inner.Style.Formatter.Format(Get(item) * Math.Pow(10, -GetPower(item)));
			}

			private static int GetPower(IContract item)
			{
				return CustomPriceFormat?[item.Symbol]?.Multiplier ?? item.PriceMultiplier;
			}
		}

		public class CustomInvPriceColumn : Column<IContract, double>
		{
			public CustomInvPriceColumn(Column<IContract, double> copy)
				: base(copy) { }

			public override string GetString(IContract item)
			{
				// This class does not check the wrapped column's text for blanks; it formats with
				// InvPriceToString when a custom format exists, else PriceToString.
				if (item == null) return "";
				if (CustomPriceFormat != null)
					return CustomPriceFormat.InvPriceToString(item, Get(item));

				return item.PriceToString(Get(item));
			}
		}

		/// <summary>
		/// Read from global config on each access, so a changed setting affects the next formatting
		/// call.
		/// </summary>
		public static CustomPriceFormat CustomPriceFormat => Global.GlobalConfig.QuoteCustomPriceFormat;
	}
}
