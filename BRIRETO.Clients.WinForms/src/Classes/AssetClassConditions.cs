/*
 * Works out which asset classes the signed-in accounts are entitled to and, from that, which grid
 * columns, trading features and order options apply. Entitlement is the OR of each account's asset
 * class, cached in a static field until ResetEntitledAssetClasses clears it. With no client or no
 * accounts, a Futures/Forex fallback is returned and is not cached. Column wrappers pair a per-row
 * condition with an Accessible check against that entitlement. Contracts, positions and orders are
 * classified through their base contract, and accounts or blocks through the account type, which
 * also picks one of the two policy singletons.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Views.Contracts;
using BRIRETO.Collections.Dictionaries;
using BRIRETO.Domain.Common.Structures;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Classes
{
	public static class AssetClassConditions
	{
		/// <summary>
		/// Cached entitlement: None until the first account pass in GetEntitledAssetClasses stores
		/// a value, and None again after ResetEntitledAssetClasses. Until a reset, a change in the
		/// account list is not seen.
		/// </summary>
		private static Option<AssetClasses> _entitledAssetClasses = Prelude.None;
		/// <summary>
		/// True when more than one flag is set. A single-bit value like 4 gives log2 = 2 and 2^2 =
		/// 4, so false. A value of 6 gives log2 ≈ 2.58, truncated to 2, and 4 ≠ 6, so true.
		/// </summary>
		public static bool MultiAssetEnvironment => Math.Pow(2, (int) Math.Log((int) GetEntitledAssetClasses(), 2)) != (int) GetEntitledAssetClasses();

		public static void ResetEntitledAssetClasses()
		{
            _entitledAssetClasses = Prelude.None;
		}

		/// <summary>
		/// Returns the fallback while there is no client or no account, and otherwise the cached OR
		/// of every account's class, filling the cache on first use.
		/// </summary>
		public static AssetClasses GetEntitledAssetClasses()
		{
            // ReSharper disable once ConditionIsAlwaysTrueOrFalse
            if (Client == null || !Client.Accounts.Get().Any())
			{
				if (Global.Global.GlobalConfig != null)
				{
					// Take the last known configuration, but only support Futures or Forex
					return Global.Global.GlobalConfig.LastEntitledAssetClasses & (AssetClasses.Futures | AssetClasses.Forex);
				}
				else
				{
					return AssetClasses.Futures | AssetClasses.Forex;
				}
			}

			// If we don't have _entitledAssetClasses we need to go through all accounts to persist that value
			return _entitledAssetClasses.IfNone(() =>
			{
				// Starts from Unknown, the empty value that the column checks compare against, and
				// widens with each account.
				var result = AssetClasses.Unknown;
				foreach (var account in Client.Accounts.Get())
				{
					result |= GetAssetClass(new AccountOrBlock(account));
					// Once All is reached no further bits can be added, so the loop stops. A
					// single Demo account maps to All and ends it at once.
					if (result == AssetClasses.All) break;
				}

			    // Stored so that later calls, including every Accessible check on the conditional
			    // columns, skip the loop.
			    _entitledAssetClasses = result;
				return result;
			});
		}

		public static bool IsFuturesEntitled()
		{
			return GetEntitledAssetClasses().HasFlag(AssetClasses.Futures);
		}
        
		private static ITalriTia Client => Global.Global.Client;

		/// <summary>
		/// Rows pass when their class shares a bit with Forex. Because GetAssetClass maps any
		/// non-null contract to Futures, only a null contract (mapped to All) passes here.
		/// </summary>
		public static Column<IContract, TCol> OnlyFx<TCol>(Column<IContract, TCol> original)
		{
			return new ConditionalColumn<IContract, TCol>(original, GetAssetClass, AssetClasses.Forex);
		}

		public static Column<IContract, TCol> NonFx<TCol>(Column<IContract, TCol> original)
		{
			return new ConditionalColumn<IContract, TCol>(original, GetAssetClass, AssetClasses.Futures | AssetClasses.Equity);
		}

		/// <summary>
		/// Shows the value for every non-null contract.
		/// </summary>
		public static Column<IContract, TCol> HasBidAsk<TCol>(Column<IContract, TCol> original)
		{
			return new BRIRETO.WinForms.ExtList.Columns.ConditionalColumn<IContract, TCol>(original, c => c != null);
		}

		public static Column<IContract, TCol> FuturesOnly<TCol>(Column<IContract, TCol> original)
		{
			return new ConditionalColumn<IContract, TCol>(original, GetAssetClass, AssetClasses.Futures);
		}

		public static bool HasExpiration(ContractKind contractKind)
		{
			return contractKind != ContractKind.Forex;
		}

		public static bool HasOpenInterest(ContractKind contractKind)
		{
			return contractKind.IsFuture() || contractKind.IsOption();
		}

		public static Column<IContract, TCol> HasBaseSymbol<TCol>(Column<IContract, TCol> original)
		{
			// Applies to continuous contracts and to contracts with an expiration.
			return new BRIRETO.WinForms.ExtList.Columns.ConditionalColumn<IContract, TCol>(original, c => c != null && (c.IsContinuous || c.HasExpiration));
		}

		public static Column<IContract, TCol> HasExpiration<TCol>(Column<IContract, TCol> original)
		{
			return new BRIRETO.WinForms.ExtList.Columns.ConditionalColumn<IContract, TCol>(original, c => c != null && c.HasExpiration);
		}

		public static Column<IContract, TCol> HasOpenInterest<TCol>(Column<IContract, TCol> original)
		{
			// Checks the kind of the base contract, not of the contract itself.
			return new BRIRETO.WinForms.ExtList.Columns.ConditionalColumn<IContract, TCol>(original, c => c != null && HasOpenInterest(c.BaseContract.ContractKind));
		}

		public static Column<IContract, TCol> HasLastPrice<TCol>(Column<IContract, TCol> original)
		{
			// The predicate accepts every row, so only the wrapped column's own behaviour applies.
			return new BRIRETO.WinForms.ExtList.Columns.ConditionalColumn<IContract, TCol>(original, a => true);
		}

		public static Column<IContract, TCol> HasOHLC<TCol>(Column<IContract, TCol> original)
		{
			return new BRIRETO.WinForms.ExtList.Columns.ConditionalColumn<IContract, TCol>(original, a => true);
		}

        public static Column<ContractOrHeader, TCol> HasExpiration<TCol>(Column<ContractOrHeader, TCol> original)
        {
            // Reads the expiration flag from the contract wrapped by the row.
            return new BRIRETO.WinForms.ExtList.Columns.ConditionalColumn<ContractOrHeader, TCol>(original, c => c.Contract.HasExpiration);
        }

        public static Column<IBaseContract, TCol> NonFx<TCol>(Column<IBaseContract, TCol> original)
		{
			return new ConditionalColumn<IBaseContract, TCol>(original, GetAssetClass, AssetClasses.Futures | AssetClasses.Equity);
		}

		public static Column<IBaseContract, TCol> FuturesOnly<TCol>(Column<IBaseContract, TCol> original)
		{
			return new ConditionalColumn<IBaseContract, TCol>(original, GetAssetClass, AssetClasses.Futures);
		}

		public static Column<IPosition, TCol> NonFx<TCol>(Column<IPosition, TCol> original)
		{
			return new ConditionalColumn<IPosition, TCol>(original, GetAssetClass, AssetClasses.Futures | AssetClasses.Equity);
		}

		public static Column<IPositionWrapper, TCol> NonFx<TCol>(Column<IPositionWrapper, TCol> original)
		{
			return new ConditionalColumn<IPositionWrapper, TCol>(original, GetAssetClass, AssetClasses.Futures | AssetClasses.Equity);
		}

        public static Column<IPositionWrapper, TCol> HasCostBasis<TCol>(Column<IPositionWrapper, TCol> original)
        {
            // Same predicate as OptionsOnly: only positions on option contracts show the value.
            return new BRIRETO.WinForms.ExtList.Columns.ConditionalColumn<IPositionWrapper, TCol>(original, pos => pos.Contract.IsOption);
        }

        public static Column<IPositionWrapper, TCol> OptionsOnly<TCol>(Column<IPositionWrapper, TCol> original)
        {
            return new BRIRETO.WinForms.ExtList.Columns.ConditionalColumn<IPositionWrapper, TCol>(original, pos => pos.Contract.IsOption);
        }

		/// <summary>
		/// Matches the GetAssetClass overloads, so they can be passed as method groups to the
		/// conditional column below.
		/// </summary>
		private delegate AssetClasses AssetClassGetter<in T>(T obj);

		/// <summary>
		/// Adds an entitlement gate (Accessible) on top of the base class's per-row condition.
		/// </summary>
		private class ConditionalColumn<T, TCol> : BRIRETO.WinForms.ExtList.Columns.ConditionalColumn<T, TCol>
		{
			private readonly AssetClasses _availableIn;

			/// <summary>
			/// A row is shown when its asset classes intersect availableIn. For example, with
			/// availableIn Futures|Equity, a Futures row gives a non-Unknown AND result and is
			/// shown.
			/// </summary>
			public ConditionalColumn(Column<T, TCol> original, AssetClassGetter<T> assetClassGetter, AssetClasses availableIn)
				: base(original, obj => (assetClassGetter(obj) & availableIn) != AssetClasses.Unknown)
			{
				_availableIn = availableIn;
			}

            /// <summary>
            /// Takes any row predicate but still gates the column on availableIn through
            /// Accessible.
            /// </summary>
            public ConditionalColumn(Column<T,TCol> original, AssetClasses availableIn, Predicate<T> condition)
				: base(original, condition)
            {
                _availableIn = availableIn;
            }

			/// <summary>
			/// The column is usable only if the entitled classes share a bit with availableIn. Its
			/// value depends on the entitlement cache.
			/// </summary>
			public override bool Accessible => (_availableIn & GetEntitledAssetClasses()) != AssetClasses.Unknown;
		}

		public static AssetClasses GetAssetClass(IOrder order)
		{
			return GetAssetClass(order.Contract);
		}

		public static AssetClasses GetAssetClass(this IContract contract)
		{
			// A null contract maps to All, so it passes every asset-class row filter.
			return contract != null ? GetAssetClass(contract.BaseContract) : AssetClasses.All;
		}

		public static AssetClasses GetAssetClass(IPosition position)
		{
			return position != null ? GetAssetClass(position.Contract) : AssetClasses.All;
		}
		
		public static AssetClasses GetAssetClass(IPositionWrapper position)
		{
			return position != null ? GetAssetClass(position.Contract) : AssetClasses.All;
		}

		public static AssetClasses GetAssetClass(this IBaseContract baseContract)
		{
			// Every non-null base contract is classed as Futures, whatever its kind.
			return baseContract != null ? AssetClasses.Futures : AssetClasses.All;
		}

		public static IAssetPolicy GetPolicy(IContract contract)
		{
			// Null contracts get the global policy. Every other contract ends at the ContractKind
			// overload, which returns FuturesPolicy for every kind.
			return contract != null ? GetPolicy(contract.BaseContract) : GetGlobalPolicy();
		}

		public static IAssetPolicy GetPolicy(IBaseContract baseContract)
		{
			return GetPolicy(baseContract.ContractKind);
		}

		public static IAssetPolicy GetPolicy(ContractKind contractKind)
		{
			return Singleton<FuturesPolicy>.Instance;
		}

		internal static AssetClasses GetAssetClass(this IAccount account)
		{
			return GetAssetClass(account.Type);
		}

		public static AssetClasses GetAssetClass(this IAccountOrBlock aOb)
		{
			// With neither a block nor an account, the whole entitlement is used.
			if (aOb.AllocationBlock == null && aOb.Account == null)
			{
				return GetEntitledAssetClasses();
			}
			
			// A block takes precedence over an account. An empty block falls back to the
			// entitlement, and a non-empty one is classed by the account type of its first item.
			if (aOb.AllocationBlock != null)
			{
			    if (!aOb.AllocationBlock.Items.Any())
			    {
			        return GetEntitledAssetClasses();
			    }
			    return GetAssetClass(aOb.AllocationBlock.Items.Values.First().Account.Type);
			}

			return GetAssetClass(aOb.Account.Type);
		}

		private static AssetClasses GetAssetClass(AccountType type)
		{
			// Demo accounts are entitled to everything, and every other account type only to
			// Futures.
			return type == AccountType.Demo ? AssetClasses.All : AssetClasses.Futures;
		}

		public static IAssetPolicy GetPolicy(IAccount account)
		{
			return GetPolicy(new AccountOrBlock(account));
		}

		public static IAssetPolicy GetPolicy(IAccountOrBlock aOb)
		{
			// Returns null when neither is set. Otherwise a Demo account (class All) gets
			// UniversalPolicy, and any other gets FuturesPolicy.
			return aOb.AllocationBlock == null && aOb.Account == null ? null : GetPolicy(GetAssetClass(aOb));
		}

		public static IAssetPolicy GetPolicy(AssetClasses ac)
		{
			return ac == AssetClasses.All ? Singleton<UniversalPolicy>.Instance : (IAssetPolicy) Singleton<FuturesPolicy>.Instance;
		}

		public static IAssetPolicy GetGlobalPolicy()
		{
			return Singleton<FuturesPolicy>.Instance;
		}

		public static IAssetPolicy GetPolicy(AssetPolicyType uiAssetPolicy)
		{
			// Only the Futures value is handled, and any other value throws.
			switch (uiAssetPolicy)
			{
				case AssetPolicyType.Futures:
					return Singleton<FuturesPolicy>.Instance;
				default:
					throw new Exception("Unknown asset policy");
			}
		}

		public static bool IsTradingEnabledFor(IContract contract)
		{
			// Trading is enabled for every non-null contract.
			return contract != null;
		}

		private abstract class BaseAssetPolicy
		{
			protected BaseAssetPolicy()
			{
                // The lazy value is created before the derived constructor assigns OrderTypeFlags.
                // The lambda reads that property only on the first AllOrderFlags access, so it
                // must be assigned first. Distinct keeps each flag once: Day appears in every
                // entry but only once in the result.
                _allOrderFlags = new LazyValue<IEnumerable<OrderFlags>>(() => OrderTypeFlags.Values.SelectMany(o => o).Distinct().ToList());
			}

			public ReadOnlyDictionary<OrderType, IEnumerable<OrderFlags>> OrderTypeFlags { get; protected set; }

			private readonly LazyValue<IEnumerable<OrderFlags>> _allOrderFlags;

			public IEnumerable<OrderFlags> AllOrderFlags => _allOrderFlags.Value;
		}

		/// <summary>
		/// Used as a singleton through Singleton&lt;FuturesPolicy&gt;.
		/// </summary>
		private class FuturesPolicy : BaseAssetPolicy , IAssetPolicy
		{
			public FuturesPolicy()
			{
				// One array shared by the six order types that allow only Day, GTC and GTD. Market
				// adds IOC and FillOrKill but drops GTC and GTD, and Limit allows all five, so
				// AllOrderFlags yields those five flags.
				var dayGtcGtd = new[] { OrderFlags.Day, OrderFlags.GTC, OrderFlags.GTD };
				OrderTypeFlags = new ReadOnlyDictionary<OrderType, IEnumerable<OrderFlags>>(new Dictionary<OrderType, IEnumerable<OrderFlags>>
				{
					{ OrderType.Market, new[] { OrderFlags.Day, OrderFlags.IOC, OrderFlags.FillOrKill } },
					{ OrderType.Limit, new[] { OrderFlags.Day, OrderFlags.GTC, OrderFlags.GTD, OrderFlags.IOC, OrderFlags.FillOrKill } },
					{ OrderType.Stop, dayGtcGtd },
					{ OrderType.StopLimit, dayGtcGtd },
					{ OrderType.MarketIfTouched, dayGtcGtd },
					{ OrderType.TrailingStop, dayGtcGtd },
					{ OrderType.TrailingStopLimit, dayGtcGtd },
					{ OrderType.Iceberg, dayGtcGtd },
				});
			}

			public bool DOM => true;

			public bool OCO => true;

			public bool OSO => true;

			public bool VolumeCharts => true;
			public bool Options => true;
			public bool ModifySupported => true;
			public bool RegionalBBO => false;

			public EnumFormatter<OrderSide> OrderSideFormatter => Singleton<EnumFormatter<OrderSide>>.Instance;

			public IEnumerable<OrderSide> OrderSides
			{
				get
				{
					yield return OrderSide.Buy;
					yield return OrderSide.Sell;
				}
			}

			/// <summary>
			/// Read from the hub on each access, not captured at construction.
			/// </summary>
			public decimal MaxSupportedQuantity => Hub.Instance.MaxOrderQty;

			public virtual IEnumerable<ContractKind> ContractKinds
			{
				get
				{
					yield return ContractKind.Future;
					yield return ContractKind.FutureCompound;
					yield return ContractKind.GenericCompound;
					yield return ContractKind.OptionsCompound;
					yield return ContractKind.Option;
				}
			}

			/// <summary>
			/// Reuses the same formatter as OrderSideFormatter.
			/// </summary>
			public EnumFormatter<OrderSide> OrderSideShortFormatter => OrderSideFormatter;

			public virtual AssetClasses AssetClass => AssetClasses.Futures;

			public AssetPolicyType Type => AssetPolicyType.Futures;

			/// <summary>
			/// Returns the Limit order type, which is the default.
			/// </summary>
			public OrderType GetDefaultOrderFlags()
			{
				return OrderType.Limit;
			}

			public bool Compound => true;
			public virtual bool QuoteDetails => false;
			public virtual bool TimeAndSales => false;
			public bool Histogram => true;
		}

		/// <summary>
		/// Differs from FuturesPolicy only in reporting AssetClass All. Type still reports Futures.
		/// </summary>
		private class UniversalPolicy : FuturesPolicy
		{
			public override AssetClasses AssetClass => AssetClasses.All;
		}

		public interface IAssetPolicy 
		{
			ReadOnlyDictionary<OrderType, IEnumerable<OrderFlags>> OrderTypeFlags { get; }
			IEnumerable<OrderFlags> AllOrderFlags { get; }
			bool DOM { get; }
			bool OCO { get; }
		    bool OSO { get; }
			bool Compound { get; }
			bool VolumeCharts { get; }
		    bool Histogram { get; }
            bool Options { get; }
			bool ModifySupported { get; }
			bool RegionalBBO { get; }
			bool QuoteDetails { get; }
			bool TimeAndSales { get; }
			EnumFormatter<OrderSide> OrderSideFormatter { get; }
			EnumFormatter<OrderSide> OrderSideShortFormatter { get; }
			IEnumerable<OrderSide> OrderSides { get; }
			decimal MaxSupportedQuantity { get; }
			IEnumerable<ContractKind> ContractKinds { get; }
			AssetClasses AssetClass { get; }
			AssetPolicyType Type { get; }
		}
	}
}
