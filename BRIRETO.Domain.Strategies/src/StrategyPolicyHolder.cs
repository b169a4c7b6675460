/*
 * Keeps a process-wide registry of multi-leg option strategy policies, keyed by CompoundType and
 * split into a supported and an unsupported set. Each policy is a nested class whose generic base
 * arguments declare a first-leg rule, up to three further legs constrained against an earlier leg,
 * and usually a leg sort order. The static constructor fills both dictionaries by calling
 * GetPolicy once per CompoundType value. GetPolicy scans the nested classes by reflection, takes
 * each attributed class's shared instance from Singleton<>, and files it under the instance's own
 * CompoundType, routed by the attribute's Unsupported flag. Callers read the result through
 * GetPolicy, AllStrategies and SupportedCompoundTypes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using BRIRETO.Domain.Common.Logging;
using BRIRETO.Domain.Strategies.Values;

namespace BRIRETO.Domain.Strategies
{
    /// <summary>
    /// All state lives in static dictionaries, so every caller shares one registry. An instance of
    /// the holder itself carries nothing.
    /// </summary>
    public class StrategyPolicyHolder
    {
	    #region Interface

	    /// <summary>
	    /// Composite format used when two supported policies for one CompoundType share a
	    /// StrategyType. {0} receives the name of the policy already kept and {1} the name of the
	    /// one dropped. The message is logged at Error severity and nothing is thrown.
	    /// </summary>
	    private const string DeclarationIssue = "Possible strategy declaration issue. Strategy with same type already exist: {0}. New one ({1}) will be skipped.";

        /// <summary>
        /// Supported policies per CompoundType. A key is written only when at least one supported
        /// policy matched, so the key set is exactly the set of supported compound types. Each list
        /// holds at most one policy per StrategyType.
        /// </summary>
        private static readonly Dictionary<CompoundType, List<IStrategyPolicy>> Strategies = new Dictionary<CompoundType, List<IStrategyPolicy>>();
        /// <summary>
        /// Unsupported policies per CompoundType, filled as a by-product of GetPolicy. Lists are
        /// deduplicated by instance, not by StrategyType. Two unsupported policies with the same
        /// StrategyType would therefore both stay.
        /// </summary>
        private static readonly Dictionary<CompoundType, List<IStrategyPolicy>> UnsupportedStrategies = new Dictionary<CompoundType, List<IStrategyPolicy>>();

		/// <summary>
		/// Enumerates every registered policy regardless of support status.
		/// </summary>
		public static IEnumerable<IStrategyPolicy> AllStrategies
		{
			// Both dictionaries hold the same pair type, so Concat can join them before
			// flattening. A compound type with policies of both kinds contributes from each
			// dictionary. Straddle, for example, yields StraddleLong from the supported lists and
			// StraddleShort from the unsupported ones. The query is re-evaluated on every
			// enumeration.
			get { return Strategies.Concat(UnsupportedStrategies).SelectMany(v => v.Value); }
		}

        /// <summary>
        /// Exposes the supported dictionary's keys directly. No supported policy in this holder
        /// declares SyntheticUnderlying, so that value never appears here even though two
        /// unsupported policies use it.
        /// </summary>
        public static IEnumerable<CompoundType> SupportedCompoundTypes
        {
	        get { return Strategies.Keys; }
        }

        /// <summary>
        /// Static field initializers run before this body, so both dictionaries exist by the time
        /// the scan starts. The first touch of any static member of the holder triggers the whole
        /// build.
        /// </summary>
        static StrategyPolicyHolder()
        {
	        EnsurePoliciesBuilt();
        }

        /// <summary>
        /// Builds the registry eagerly so that SupportedCompoundTypes and AllStrategies are
        /// complete without any caller first asking for a specific type.
        /// </summary>
        private static void EnsurePoliciesBuilt()
        {
	        // Any stored supported entry counts as built. From the static constructor the
	        // dictionaries are still empty, so the scan always runs there.
	        if (Strategies.Count > 0)
	        {
		        return;
	        }

	        // The return values are discarded. Each call matters only for filling Strategies and
	        // UnsupportedStrategies for that enum value.
	        foreach (var compoundType in (CompoundType[])Enum.GetValues(typeof(CompoundType)))
	        {
		        GetPolicy(compoundType);
	        }
        }

        /// <summary>
        /// Returns the supported policies for one compound type. A cached list is returned
        /// directly. On a miss the method scans every nested policy class and keeps those whose
        /// instance reports this CompoundType. It adds unsupported ones to UnsupportedStrategies
        /// and collects supported ones, rejecting a repeated StrategyType. It stores the collected
        /// list only if it is non-empty.
        /// </summary>
        public static IEnumerable<IStrategyPolicy> GetPolicy(CompoundType compoundType)
		{
	        // Holding the lock across lookup, scan and writes keeps two threads that miss together
	        // from filling the same lists concurrently.
	        lock (Strategies)
	        {
	        // Nothing is cached for a compound type with no supported policy. Every later call for
	        // such a type, such as CoveredOption, repeats the full reflection scan.
	        if (!Strategies.TryGetValue(compoundType, out var result))
	        {
		        // Only types declared directly inside the holder are returned. NonPublic is needed
		        // because the policy classes are internal.
		        var strategyPolicyTypes = typeof(StrategyPolicyHolder).GetNestedTypes(BindingFlags.NonPublic | BindingFlags.Public);
		        foreach(var strategyPolicyType in strategyPolicyTypes)
		        {
			        // With inherit set to false, the attribute must sit on the concrete class
			        // itself. The abstract templates such as CalendarSpreadBase carry none and are
			        // skipped here. So is CondorBase, even though it is not abstract.
			        var attribute = strategyPolicyType.GetCustomAttributes(typeof(StrategyPolicyAttribute), false).FirstOrDefault() as StrategyPolicyAttribute;
			        if (attribute != null)
			        {
				        // Each policy class gets one shared instance through Singleton<T> closed
				        // over that class. A rescan therefore sees the same objects it saw before,
				        // which the Contains check below depends on.
				        var singletonType = typeof(Singleton<>).MakeGenericType(strategyPolicyType);
				        var singletonInstanceField = singletonType.GetField("Instance", BindingFlags.Public | BindingFlags.Static);
				        // If Singleton<T> has no public static field named Instance, the
				        // null-conditional yields null and the class is skipped. A value that does
				        // not implement IStrategyPolicy is dropped by the as-cast.
				        var instance = singletonInstanceField?.GetValue(null);
				        var policy = instance as IStrategyPolicy;

				        // Matching uses the CompoundType set in the policy's constructor, not the
				        // class name. Example: a scan for Condor accepts CallCondor and PutCondor,
				        // which both pass CompoundType.Condor. It rejects FutureCondor, which
				        // passes CompoundType.FutureCondor.
				        if (policy != null && compoundType == policy.CompoundType)
				        {
					        // Only the attribute's Unsupported flag decides the route. Its
					        // description text plays no part here.
					        if (attribute.Unsupported)
					        {
						        if (!UnsupportedStrategies.ContainsKey(compoundType))
						        {
							        UnsupportedStrategies[compoundType] = new List<IStrategyPolicy>();
						        }

						        // Because unsupported-only compound types are rescanned on every
						        // call, this guard keeps the same instances from being appended
						        // again each time.
						        if (!UnsupportedStrategies[compoundType].Contains(policy))
						        {
							        UnsupportedStrategies[compoundType].Add(policy);
						        }
					        }
					        else
					        {
						        // The list is created lazily on the first supported match, so a
						        // type with no supported policy leaves result null and nothing is
						        // stored.
						        if (result == null)
						        {
							        result = new List<IStrategyPolicy>();
						        }

						        // The first supported policy with a given StrategyType wins.
						        // Example for CallVertical: BullCallSpread (Default) is supported
						        // and kept, while BearCallSpread (Bear) is unsupported and went to
						        // the other dictionary. Which duplicate counts as first depends on
						        // the order GetNestedTypes returns, and that order is not
						        // guaranteed.
						        var sameType = result.Find(p => p.StrategyType == policy.StrategyType);
						        if (sameType == null)
						        {
							        result.Add(policy);
						        }
						        else
						        {
							        // The later policy is left out of the supported list.
							        // Registration of the others continues.
							        Log.WriteLine(Severity.Error, DeclarationIssue, sameType.Name, policy.Name);
						        }
					        }
				        }
			        }
		        }

				// Writing only a non-null list keeps Strategies.Keys equal to the set of supported
				// compound types.
				if (result != null)
				{
					Strategies[compoundType] = result;
				}
			}

			// After a miss with no supported match, result is still null here, and the NotNull
			// extension determines what the caller receives.
			return result.NotNull();
	        }
		}

        #endregion

	    #region Implementation

		#region Iron Butterfly

		/// <summary>
		/// Three call legs on the same base contract and expiration month, each at a higher strike
		/// than the previous leg. The second leg carries QtyDependencyPolicy.x2 and the opposite
		/// side of the bought first leg. The third leg has Equal quantity and the same side as the
		/// second. The fourth slot is NoLeg and legs sort by ascending strike. Registered as
		/// supported under CallButterfly with StrategyType.Default.
		/// </summary>
		[StrategyPolicy("ITM/OTM inconsistency in description")]
		internal class ButterflyCallLong : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Buy>,

																				NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.x2, SideDependencyPolicy.Invert>,
																				NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,

																				NoLeg,
																				SortByStrike.Asc>
		{
			public ButterflyCallLong()
				: base(CompoundType.CallButterfly, StrategyType.Default)
			{}
		}
		
		/// <summary>
		/// Put mirror of ButterflyCallLong. Each leg's strike is LowerThan the previous one, and
		/// sorting is by strike descending, the direction in which its declared strikes fall.
		/// Supported under PutButterfly with StrategyType.Default.
		/// </summary>
		[StrategyPolicy]
		internal class ButterflyPutLong : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Buy>,

																			NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.LowerThan>, QtyDependencyPolicy.x2, SideDependencyPolicy.Invert>,
																			NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.LowerThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,

																			NoLeg,
																			SortByStrike.Desc>
		{
			public ButterflyPutLong()
				: base(CompoundType.PutButterfly, StrategyType.Default)
			{}
		}


		/// <summary>
		/// The first leg is a sold put. The second leg is checked against the first
		/// (AbsoluteLegReference.First): same type, higher strike, opposite side. The third leg is
		/// checked against the second: inverted option type, Equal strike, opposite side. The
		/// fourth is same type, higher strike, same side as the third. Because legs two and three
		/// share a strike, the sort breaks strike ties by option type descending. Supported under
		/// IronButterfly, Default.
		/// </summary>
		[StrategyPolicy("Sam Porter 11/18/2013:\n" +
					"Long IB:  S1<S2; S2=S3; S3<S4; Conflict with CQG IC where S1<S2<S3<S4\n" +
					"1/14/2014 ignore S2=S3 dependency")]
		internal class IronButterflyLong : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Sell>,

																				NthLegPolicy<OptionDependencyPolicy<AbsoluteLegReference.First, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
																				NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Invert, StrikeDependencyPolicy.Equal>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
																				NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,

																				MultiSort<SortByStrike.Asc, SortByOptionType.Desc>>
		{
			public IronButterflyLong()
				: base(CompoundType.IronButterfly, StrategyType.Default)
			{}
		}
		
		#endregion

		#region Calendar Spread

		/// <summary>
		/// Two-leg template: a bought first leg whose option type comes from the type argument. The
		/// second leg shares the underlying through SameUnderlyingAsUnderlying, compares expiration
		/// by date rather than month, keeps the same strike and type, and takes the opposite side.
		/// Legs sort by expiration date descending. The template has no attribute, so only its
		/// subclasses are registered.
		/// </summary>
		internal abstract class CalendarSpreadBase<TFirstLegOptionTypePolicy> : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, TFirstLegOptionTypePolicy, ContractSidePolicy.Buy>,

																										NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.SameUnderlyingAsUnderlying, ExpirationDatePolicy.LessThan, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.Equal>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
																										NoLeg,
																										NoLeg,

																										SortByExpirationDate.Desc>
		where TFirstLegOptionTypePolicy : IOptionTypePolicy, new()
		{
			protected CalendarSpreadBase(CompoundType compoundType)
				: base(compoundType, StrategyType.Default)
			{}
		}
		
		/// <summary>
		/// Call calendar, registered as supported under CallHorizontal with StrategyType.Default.
		/// </summary>
		[StrategyPolicy]
		internal class CalendarCall : CalendarSpreadBase<OptionTypePolicy.Call>
		{
			public CalendarCall()
				: base(CompoundType.CallHorizontal)
			{}
		}

		/// <summary>
		/// Put calendar, registered as supported under PutHorizontal with StrategyType.Default.
		/// </summary>
		[StrategyPolicy]
		internal class CalendarPut : CalendarSpreadBase<OptionTypePolicy.Put>
		{
			public CalendarPut()
				: base(CompoundType.PutHorizontal)
			{}
		}

		#endregion

		#region Condor

		/// <summary>
		/// Four same-type legs on one base contract and month, each with a strike HigherThan the
		/// previous. The first leg's side is Any. Relative sides run inverted, inverted, same. Legs
		/// sort by strike ascending. Subclasses supply the option type, CompoundType and
		/// StrategyType. This class is not abstract but has no attribute, so it is never registered
		/// itself.
		/// </summary>
		internal class CondorBase<TFirstLegOptionTypePolicy> : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, TFirstLegOptionTypePolicy, ContractSidePolicy.Any>,

																		NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
																		NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
																		NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,

																		SortByStrike.Asc>
		where TFirstLegOptionTypePolicy : IOptionTypePolicy, new()
		{
			public CondorBase(CompoundType compoundType, StrategyType strategyType)
				: base(compoundType, strategyType)
			{}
			
			public override string CQGStrategyName
			{
				// A fixed name shared by every subclass, including FutureCondor.
				get { return "condor"; }
			}			
		}
		
		/// <summary>
		/// Call condor under CompoundType.Condor with StrategyType.Call, registered as supported.
		/// </summary>
		[StrategyPolicy("NOTE: Sam Porter 11/18/2013\nFor the Condor, we can change the logic to fit the database. As follows:\n" +
						"BSSB; Call, Call, Call, Call; C1=C2=C3=C4; E1...=E4; S1<S2<S3<S4")]
		internal class CallCondor : CondorBase<OptionTypePolicy.Call>
		{
			public CallCondor()
				: base(CompoundType.Condor, StrategyType.Call)
			{}
		}
		
		/// <summary>
		/// Put condor under CompoundType.Condor with StrategyType.Put. Its StrategyType differs
		/// from CallCondor's, so the duplicate check keeps both in the Condor list.
		/// </summary>
		[StrategyPolicy("NOTE: Sam Porter 11/18/2013\nFor the Condor, we can change the logic to fit the database. As follows:\n" +
						"BSSB; Call, Call, Call, Call; C1=C2=C3=C4; E1...=E4; S1<S2<S3<S4")]
		internal class PutCondor : CondorBase<OptionTypePolicy.Put>
		{
			public PutCondor()
				: base(CompoundType.Condor, StrategyType.Put)
			{}
		}
		
		/// <summary>
		/// The first leg is a sold put. The second is a put at a higher strike with the opposite
		/// side. The third inverts the option type, again at a higher strike with the opposite
		/// side. The fourth keeps the type at a higher strike and the same side as the third. Every
		/// strike is strictly higher than the previous one, so a single ascending strike sort
		/// orders the legs without a tie-break. Supported under IronCondor, Default.
		/// </summary>
		[StrategyPolicy("NOTE: Sam Porter 11/18/2013\n" +
						"Iron Condor\n" +
						"BSSB; Put, Put, Put, Call, Call; C1...=C4; E1...=E4; S1<S2<S3<S4\n" +
						"Lee 08/16/2017: Looks like Iron Condors should be built: SBBS.S1<S2;S2<S3;S3<S4")]
		internal class IronCondor : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Sell>,

													NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
													NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Invert, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
													NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,

													SortByStrike.Asc>
		{
			public IronCondor()
				: base(CompoundType.IronCondor, StrategyType.Default)
			{ }
		}
		
		#endregion

		#region Diagonal Calendar

		/// <summary>
		/// Same two-leg shape as CalendarSpreadBase except that the second leg's strike must be
		/// Different from the first's. strategyType defaults to StrategyType.Default, which both
		/// subclasses rely on. No attribute, so only subclasses register.
		/// </summary>
		internal abstract class DiagonalCalendarSpreadBase<TFirstLegOptionTypePolicy> : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, TFirstLegOptionTypePolicy, ContractSidePolicy.Buy>,

																										NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.SameUnderlyingAsUnderlying, ExpirationDatePolicy.LessThan, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.Different>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
																										NoLeg,
																										NoLeg,

																										SortByExpirationDate.Desc>
		where TFirstLegOptionTypePolicy : IOptionTypePolicy, new()
		{
			protected DiagonalCalendarSpreadBase(CompoundType compoundType, StrategyType strategyType = StrategyType.Default) : base(compoundType, strategyType)
			{ }
			
			public override string CQGStrategyName
			{
				// A fixed name shared by both diagonal subclasses.
				get { return "diagonalcalendarspread"; }
			}
		}
		
		/// <summary>
		/// Call diagonal, supported under CallDiagonal with StrategyType.Default.
		/// </summary>
		[StrategyPolicy]
		internal class DiagonalCalendarCallSpread : DiagonalCalendarSpreadBase<OptionTypePolicy.Call>
		{
			public DiagonalCalendarCallSpread()
				: base(CompoundType.CallDiagonal)
			{}
		}

		/// <summary>
		/// Put diagonal, supported under PutDiagonal with StrategyType.Default.
		/// </summary>
		[StrategyPolicy]
		internal class DiagonalCalendarPutSpread : DiagonalCalendarSpreadBase<OptionTypePolicy.Put>
		{
			public DiagonalCalendarPutSpread()
				: base(CompoundType.PutDiagonal)
			{}
		}

		#endregion

		#region Ratio Spread
		/// <summary>
		/// Two-leg template on one base contract. The option type, the second leg's strike relation
		/// and the sort order come from the type arguments. The second leg ignores expiration month
		/// and quantity but must take the opposite side of the bought first leg. No attribute, so
		/// only subclasses register.
		/// </summary>
		internal abstract class RatioSpread<TOptionTypePolicy, TStrikePolicy, TSortPolicy> : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, TOptionTypePolicy, ContractSidePolicy.Buy>,

																								NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Ignore, OptionTypeDependencyPolicy.SameType, TStrikePolicy>, QtyDependencyPolicy.Ignore, SideDependencyPolicy.Invert>,
																								NoLeg,
																								NoLeg,

																								TSortPolicy>
		where TOptionTypePolicy : IOptionTypePolicy, new()
		where TStrikePolicy : IStrikeDependencyPolicy, new()
		where TSortPolicy : ISortPolicy, new()
		{
			protected RatioSpread(CompoundType compoundType, StrategyType strategyType) : base(compoundType, strategyType)
			{}
		}

		/// <summary>
		/// Calls with the second strike higher, sorted ascending by strike. Supported under
		/// RatioSpread with StrategyType.Call.
		/// </summary>
		[StrategyPolicy]
		internal class RatioSpreadCall : RatioSpread<OptionTypePolicy.Call, StrikeDependencyPolicy.HigherThan, SortByStrike.Asc>
		{
			public RatioSpreadCall()
				: base(CompoundType.RatioSpread, StrategyType.Call)
			{}
		}

		/// <summary>
		/// Puts with the second strike lower, sorted descending by strike. Supported under
		/// RatioSpread with StrategyType.Put, so it coexists with RatioSpreadCall in one list.
		/// </summary>
		[StrategyPolicy]
		internal class RatioSpreadPut : RatioSpread<OptionTypePolicy.Put, StrikeDependencyPolicy.LowerThan, SortByStrike.Desc>
		{
			public RatioSpreadPut()
				: base(CompoundType.RatioSpread, StrategyType.Put)
			{}
		}

		#endregion

		#region Straddle

		/// <summary>
		/// A bought call plus a leg of the inverted option type at an Equal strike, with the same
		/// quantity, side and month. Sorting by option type ascending fixes the leg order.
		/// Supported under Straddle, Default.
		/// </summary>
		[StrategyPolicy]
		internal class StraddleLong : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Buy>,

																NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Invert, StrikeDependencyPolicy.Equal>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,
																NoLeg,
																NoLeg,

																SortByOptionType.Asc>
		{
			public StraddleLong()
				: base(CompoundType.Straddle, StrategyType.Default)
			{ }
		}
		
		#endregion

		#region Strangle

		/// <summary>
		/// Identical to StraddleLong except that the second strike must be Different. Supported
		/// under Strangle, Default.
		/// </summary>
		[StrategyPolicy]
		internal class StrangleLong : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Buy>,

																NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Invert, StrikeDependencyPolicy.Different>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,
																NoLeg,
																NoLeg,

																SortByOptionType.Asc>
		{
			public StrangleLong()
				: base(CompoundType.Strangle, StrategyType.Default)
			{ }
		}
		
		#endregion

		#region Vertical Spread

		/// <summary>
		/// A bought put plus a put at a lower strike on the opposite side, sorted by side
		/// ascending. Supported under PutVertical, Default. BullPutSpread is the unsupported
		/// PutVertical entry.
		/// </summary>
		[StrategyPolicy("UDOS-8" +
				"For puts we would leave the BEAR spread, which would be:" +
				"Buy 1 Put, Strike 2" +
				"Sell 1 Put, Strike 1(Lower)" +
				"see: https://jira.tracker.example/browse/UDOS-8?focusedCommentId=37025&page=com.atlassian.jira.plugin.system.issuetabpanels:comment-tabpanel#comment-37025")]
		internal class BearPutSpread : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Buy>,

													NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.LowerThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
													NoLeg,
													NoLeg,

													SortBySide.Asc>
		{
			public BearPutSpread() : base(CompoundType.PutVertical, StrategyType.Default)
			{}
		}
		
		/// <summary>
		/// A bought call plus a call at a higher strike on the opposite side, sorted by side
		/// ascending. Supported under CallVertical, Default.
		/// </summary>
		[StrategyPolicy("see: http://bug.tracker.example:8080/browse/CQGO-12\n" +
				"UDOS-8" +
				"for calls, it we would leave the BULL spread, whould should be:" +
				"Buy 1 Call, Strike 1" +
				"Sell 1 Call, Strike 2(Higher)" +
				"see: https://jira.tracker.example/browse/UDOS-8?focusedCommentId=37025&page=com.atlassian.jira.plugin.system.issuetabpanels:comment-tabpanel#comment-37025")]
		internal class BullCallSpread : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Buy>,

													NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
													NoLeg,
													NoLeg,

													SortBySide.Asc>
		{
			public BullCallSpread() : base(CompoundType.CallVertical, StrategyType.Default)
			{}
		}
		
		#endregion

		#region RiskReversal

		// UDOS-49: Risk Reversal
		//	Buy 1 Call, Strike 2
		//	Sell 1 Put, Strike 1(Lower Or Equal)
		//	Same Expiration
		[StrategyPolicy("UDOS-49: Risk Reversal" +
					"Buy 1 Call, Strike 2" +
					"Sell 1 Put, Strike 1(Lower Or Equal); " +
					"see https://jira.tracker.example/browse/UDOS-49?focusedCommentId=47988&page=com.atlassian.jira.plugin.system.issuetabpanels:comment-tabpanel#comment-47988" +
					"Same Expiration")]
		internal class RiskReversal : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Buy>,

													NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Invert, StrikeDependencyPolicy.LowerOrEqualThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
													NoLeg,
													NoLeg,

													SortByOptionType.Asc>
		{
			/// <summary>
			/// Legs: a bought call, then the inverted option type at a LowerOrEqualThan strike on
			/// the opposite side, sorted by option type ascending. Supported under RiskReversal,
			/// Default.
			/// </summary>
			public RiskReversal() : base(CompoundType.RiskReversal, StrategyType.Default) { }

			/// <summary>
			/// Overrides the shared strategy name with a fixed value for this policy only.
			/// </summary>
			public override string CQGStrategyName
			{
				get { return "custom"; }
			}
		}
		
		#endregion

		#region Covered Call Write

		// UDOS-18:
		//    (1) Sell 1 Future, same contract month as Option
		//    (2) Buy 1 Call Option, Deep ITM, one contract month back from the Future
		// also: same underlying expiration months
		// also: in BRIRETO current month expiration options are not listed, there're are only ones with 1st disitnct future contracts
		[StrategyPolicy("Lee's email 08/16/2017. Disabled", Unsupported = true)]
		internal class CoveredCallWrite : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Futures, OptionTypePolicy.Ignore, ContractSidePolicy.Any>,

													NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.SameUnderlyingAsBase, ExpirationMonthPolicy.Ignore, OptionTypeDependencyPolicy.Ignore, StrikeDependencyPolicy.Ignore>, QtyDependencyPolicy.Ignore, SideDependencyPolicy.Invert>,
													NoLeg,
													NoLeg,

													SortByContractType.Asc>
		{
			/// <summary>
			/// The first leg is a futures contract with option type ignored and side Any. The
			/// second leg uses SameUnderlyingAsBase, ignores month, option type, strike and
			/// quantity, and takes the opposite side. Legs sort by contract type. Unsupported, so
			/// CoveredOption enters SupportedCompoundTypes only if some other supported policy
			/// matches it.
			/// </summary>
			public CoveredCallWrite() : base(CompoundType.CoveredOption, StrategyType.Default)
			{}
		}
		
		#endregion

		#region Box

		/// <summary>
		/// Four legs on one contract and month, with the first-leg rule and the sort supplied as
		/// type arguments. Legs two and four are checked against the first leg; leg three is
		/// checked against leg two. Leg two has the same type, a higher strike and the opposite
		/// side. Leg three has the inverted type, the same strike and the same side as leg two. Leg
		/// four has the inverted type and the first leg's strike, on the opposite side.
		/// CompoundType is fixed to Box.
		/// </summary>
		internal abstract class BoxSpreadBase<TFirstLegPolicy, TSort> : StrategyPolicy<TFirstLegPolicy,

									NthLegPolicy<OptionDependencyPolicy<AbsoluteLegReference.First, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
									NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Invert, StrikeDependencyPolicy.Equal>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,
									NthLegPolicy<OptionDependencyPolicy<AbsoluteLegReference.First, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Invert, StrikeDependencyPolicy.Equal>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,

									TSort>
		where TFirstLegPolicy : IFirstLegPolicy, new()
		where TSort : ISortPolicy, new()
		{
			protected BoxSpreadBase(StrategyType strategyType) : base(CompoundType.Box, strategyType)
			{}
			
			public override string CQGStrategyName
			{
				// A fixed name shared by both box subclasses.
				get { return "boxspread"; }
			}
		}
		
		/// <summary>
		/// Box whose first leg is a sold call, sorted by option type then side ascending.
		/// Registered as unsupported under Box, Default.
		/// </summary>
		[StrategyPolicy("Lee's email 08/16/2017. Disabled", Unsupported = true)]
		internal class BoxSpreadLong : BoxSpreadBase<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Sell>, MultiSort<SortByOptionType.Asc, SortBySide.Asc>>
		{
			public BoxSpreadLong() : base(StrategyType.Default)
			{}
		}

		#endregion

		#region Straddle Calendar/Time Spread

		/// <summary>
		/// The first leg is a call with side Any. Leg two has the inverted type, an Equal strike
		/// and the same side. Leg three moves to a later month (ExpirationMonthPolicy.MoreThan),
		/// inverts the type, ignores strike and takes the opposite side. Leg four pairs with leg
		/// three: inverted type, Equal strike, opposite side. The sort comes from the type
		/// argument.
		/// </summary>
		internal abstract class StraddleCalendarSpreadBase<TSort> : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Any>,

												NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Invert, StrikeDependencyPolicy.Equal>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,
												NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.MoreThan, OptionTypeDependencyPolicy.Invert, StrikeDependencyPolicy.Ignore>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
												NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Invert, StrikeDependencyPolicy.Equal>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,

												TSort>
		where TSort : ISortPolicy, new()
		{
			public override string CQGStrategyName
			{
				// A fixed name shared by all four straddle calendar and time spread subclasses.
				get { return "straddlecalendarspread"; }
			}

			protected StraddleCalendarSpreadBase(CompoundType compoundType, StrategyType strategyType) : base(compoundType, strategyType)
			{}
		}

		/// <summary>
		/// Sorted by side descending, then option type. Unsupported under StraddleCalendarSpread,
		/// Default.
		/// </summary>
		[StrategyPolicy("Lee's email 08/16/2017. Disabled", Unsupported = true)]
		internal class StraddleCalendarSpreadLong : StraddleCalendarSpreadBase<MultiSort<SortBySide.Desc, SortByOptionType.Asc>>
		{
			public StraddleCalendarSpreadLong() : base(CompoundType.StraddleCalendarSpread, StrategyType.Default) { }
		}

		/// <summary>
		/// Same legs and sort as StraddleCalendarSpreadLong, but unsupported under
		/// StraddleTimeSpread, Default.
		/// </summary>
		[StrategyPolicy("Lee's email 08/16/2017. Disabled", Unsupported = true)]
		internal class StraddleTimeSpreadLong : StraddleCalendarSpreadBase<MultiSort<SortBySide.Desc, SortByOptionType.Asc>>
		{
			public StraddleTimeSpreadLong() : base(CompoundType.StraddleTimeSpread, StrategyType.Default) { }
		}
		
		#endregion

		#region Synthetic Underlying Strategy

		/// <summary>
		/// A call first leg whose side comes from the type argument, plus a leg of the inverted
		/// type at an Equal strike on the opposite side. Legs sort by option type. The public
		/// one-argument constructor forwards StrategyType.Default to the protected two-argument
		/// one.
		/// </summary>
		internal abstract class SyntheticUnderlyingBase<TSidePolicy> : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, TSidePolicy>,

												NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Invert, StrikeDependencyPolicy.Equal>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
												NoLeg,
												NoLeg,

												SortByOptionType.Asc>
		where TSidePolicy : IContractSidePolicy, new()
		{
			public SyntheticUnderlyingBase(CompoundType compoundType) : this(compoundType, StrategyType.Default)
			{}

			protected SyntheticUnderlyingBase(CompoundType compoundType, StrategyType strategyType) : base(compoundType, strategyType)
			{}
		}

		/// <summary>
		/// Bought-call variant, unsupported under SyntheticUnderlying with StrategyType.Default.
		/// </summary>
		[StrategyPolicy("Lee's email 08/16/2017. Disabled", Unsupported = true)]
		internal class SyntheticUnderlyingLongDefault : SyntheticUnderlyingBase<ContractSidePolicy.Buy>
		{
			public SyntheticUnderlyingLongDefault() : base(CompoundType.SyntheticUnderlying, StrategyType.Default) { }
		}

		/// <summary>
		/// Sold-call variant, unsupported under SyntheticUnderlying with StrategyType.Short. Both
		/// SyntheticUnderlying entries end up only in UnsupportedStrategies.
		/// </summary>
		[StrategyPolicy("UDOS-19: Disabled", Unsupported = true)]
		internal class SyntheticUnderlyingShortDefault : SyntheticUnderlyingBase<ContractSidePolicy.Sell>
		{
			public SyntheticUnderlyingShortDefault() : base(CompoundType.SyntheticUnderlying, StrategyType.Short) { }
		}

		#endregion



		#region Unsupported policies

		/// <summary>
		/// Sorted by side ascending, unlike the long variant. Unsupported under
		/// StraddleCalendarSpread, Short.
		/// </summary>
		[StrategyPolicy("UDOS-19: Disabled", Unsupported = true)]
		internal class StraddleCalendarSpreadShort : StraddleCalendarSpreadBase<MultiSort<SortBySide.Asc, SortByOptionType.Asc>>
		{
			public StraddleCalendarSpreadShort() : base(CompoundType.StraddleCalendarSpread, StrategyType.Short) { }
		}

		/// <summary>
		/// Unsupported under StraddleTimeSpread, Short, with the same side-ascending sort as
		/// StraddleCalendarSpreadShort.
		/// </summary>
		[StrategyPolicy("UDOS-19: Disabled", Unsupported = true)]
		internal class StraddleTimeSpreadShort : StraddleCalendarSpreadBase<MultiSort<SortBySide.Asc, SortByOptionType.Asc>>
		{
			public StraddleTimeSpreadShort() : base(CompoundType.StraddleTimeSpread, StrategyType.Short) { }
		}

		/// <summary>
		/// Reuses the condor legs with OptionTypePolicy.Ignore on the first leg. Unsupported under
		/// FutureCondor, Default.
		/// </summary>
		[StrategyPolicy("KR: decision to disable because the rule is not Future option; See same situation at UDOS-17",Unsupported = true)]
		internal class FutureCondor : CondorBase<OptionTypePolicy.Ignore>
		{
			public FutureCondor() : base(CompoundType.FutureCondor, StrategyType.Default)
			{}
		}

		
		/// <summary>
		/// A sold put followed by puts at HigherThan strikes, sorted ascending. Unsupported under
		/// PutButterfly, Short, so the supported PutButterfly list holds only ButterflyPutLong.
		/// </summary>
		[StrategyPolicy("UDOS-19: Diabled", Unsupported = true)]
		internal class ButterflyPutShort : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Sell>,

																			NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.x2, SideDependencyPolicy.Invert>,
																			NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,

																			NoLeg,
																			SortByStrike.Asc>
		{
			public ButterflyPutShort()
				: base(CompoundType.PutButterfly, StrategyType.Short)
			{}
		}
		
		/// <summary>
		/// Like ButterflyCallLong but the first call is sold. Unsupported under CallButterfly,
		/// Short.
		/// </summary>
		[StrategyPolicy("UDOS-19: Diabled", Unsupported = true)]
		internal class ButterflyCallShort : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Sell>,

																		NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.x2, SideDependencyPolicy.Invert>,
																		NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,

																		NoLeg,
																		SortByStrike.Asc>
		{
			public ButterflyCallShort()
				: base(CompoundType.CallButterfly, StrategyType.Short)
			{}
		}

		/// <summary>
		/// Same legs as IronButterflyLong except that the third leg's strike is Ignore instead of
		/// Equal. Unsupported under IronButterfly, Short.
		/// </summary>
		[StrategyPolicy("Sam Porter 11/18/2013:\n" +
						"Short IB: S1<S2; S2=S3; S3<S4\n" +
						"1/14/2014 ignore S2=S3 dependency" +
						"UDOS-19: Disabled", Unsupported = true)]
		internal class IronButterflyShort : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Sell>,

																				NthLegPolicy<OptionDependencyPolicy<AbsoluteLegReference.First, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
																				NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Invert, StrikeDependencyPolicy.Ignore>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
																				NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,

																				MultiSort<SortByStrike.Asc, SortByOptionType.Desc>>
		{
			public IronButterflyShort()
				: base(CompoundType.IronButterfly, StrategyType.Short)
			{}
		}
		
		/// <summary>
		/// Box whose first leg is a bought call, sorted by option type then side descending.
		/// Unsupported under Box, Short.
		/// </summary>
		[StrategyPolicy("UDOS-19 Disabled", Unsupported = true)]
		internal class BoxSpreadShort : BoxSpreadBase<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Buy>, MultiSort<SortByOptionType.Asc, SortBySide.Desc>>
		{
			public BoxSpreadShort() : base(StrategyType.Short)
			{ }
		}
		
		#region Future Option

		/// <summary>
		/// Same legs as ButterflyCallLong. Unsupported under FutureButterfly with
		/// StrategyType.CallLong. All four FutureButterfly policies use distinct StrategyType
		/// values.
		/// </summary>
		[StrategyPolicy("ITM/OTM inconsistency in description.\n" +
						"KR 20170811: The strategy is incorrect; It should be futures butterfly [UDOS-17]; Disabled", Unsupported = true)]
		internal class FutureButterflyCallLong : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Buy>,

																				NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.x2, SideDependencyPolicy.Invert>,
																				NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,

																				NoLeg,
																				SortByStrike.Asc>
		{
			public FutureButterflyCallLong()
				: base(CompoundType.FutureButterfly, StrategyType.CallLong)
			{}
		}

		/// <summary>
		/// A sold first call with the butterfly legs of FutureButterflyCallLong. Unsupported under
		/// FutureButterfly, CallShort.
		/// </summary>
		[StrategyPolicy("KR 20170811: The strategy is incorrect; It should be futures butterfly [UDOS-17]; Disabled", Unsupported = true)]
		internal class FutureButterflyCallShort : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Sell>,

																				NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.x2, SideDependencyPolicy.Invert>,
																				NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,

																				NoLeg,
																				SortByStrike.Asc>
		{
			public FutureButterflyCallShort()
				: base(CompoundType.FutureButterfly, StrategyType.CallShort)
			{ }
		}

		/// <summary>
		/// Puts with HigherThan strikes sorted ascending, unlike ButterflyPutLong's descending
		/// form. Unsupported under FutureButterfly, PutLong.
		/// </summary>
		[StrategyPolicy("KR 20170811: The strategy is incorrect; It should be futures butterfly [UDOS-17]; Disabled", Unsupported = true)]
		internal class FutureButterflyPutLong : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Buy>,

																				NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.x2, SideDependencyPolicy.Invert>,
																				NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,

																				NoLeg,
																				SortByStrike.Asc>
		{
			public FutureButterflyPutLong()
				: base(CompoundType.FutureButterfly, StrategyType.PutLong)
			{}
		}
		
		/// <summary>
		/// A sold first put with the same HigherThan legs. Unsupported under FutureButterfly,
		/// PutShort.
		/// </summary>
		[StrategyPolicy("KR 20170811: The strategy is incorrect; It should be futures butterfly [UDOS-17]; Disabled", Unsupported = true)]
		internal class FutureButterflyPutShort : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Sell>,

																				NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.x2, SideDependencyPolicy.Invert>,
																				NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,

																				NoLeg,
																				SortByStrike.Asc>
		{
			public FutureButterflyPutShort()
				: base(CompoundType.FutureButterfly, StrategyType.PutShort)
			{}
		}
		
		#endregion

		#region Straddle

		/// <summary>
		/// A sold put plus the inverted type at an Equal strike and the same side, sorted by option
		/// type descending. Unsupported under Straddle, Short.
		/// </summary>
		[StrategyPolicy("UDOS - 15 " +
						"Lee: The default should be Long and Short should not be an available option.", Unsupported = true)]
		internal class StraddleShort : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Sell>,

																NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Invert, StrikeDependencyPolicy.Equal>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,
																NoLeg,
																NoLeg,

																SortByOptionType.Desc>
		{
			public StraddleShort()
				: base(CompoundType.Straddle, StrategyType.Short)
			{}
		}
		
		#endregion

		#region Strangle

		/// <summary>
		/// Like StraddleShort but the second strike must be Different. Unsupported under Strangle,
		/// Short.
		/// </summary>
		[StrategyPolicy("UDOS-15 " +
						"Lee: The default should be Long and Short should not be an available option.", Unsupported = true)]
		internal class StrangleShort : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Sell>,

																NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Invert, StrikeDependencyPolicy.Different>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,
																NoLeg,
																NoLeg,

																SortByOptionType.Desc>
		{
			public StrangleShort()
				: base(CompoundType.Strangle, StrategyType.Short)
			{ }
		}
		
		#endregion

		#region Vertical Spread

		/// <summary>
		/// Same legs and sort as BearPutSpread but with calls. Unsupported under CallVertical,
		/// Bear, next to the supported BullCallSpread.
		/// </summary>
		[StrategyPolicy("UDOS-8" +
						"for calls, it we would leave the BULL spread, whould should be:" +
						"Buy 1 Call, Strike 1" +
						"Sell 1 Call, Strike 2(Higher)" +
						"see: https://jira.tracker.example/browse/UDOS-8?focusedCommentId=37025&page=com.atlassian.jira.plugin.system.issuetabpanels:comment-tabpanel#comment-37025",Unsupported = true)]
		internal class BearCallSpread : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Buy>,

													NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.LowerThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
													NoLeg,
													NoLeg,

													SortBySide.Asc>
		{
			public BearCallSpread() : base(CompoundType.CallVertical, StrategyType.Bear)
			{}
		}
		
		#endregion

		#region Synthetic Underlying Strategy

		/// <summary>
		/// Uses the one-argument base constructor, so StrategyType is Default. Unsupported under
		/// SyntheticUnderlyingLong.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class SyntheticUnderlyingLong : SyntheticUnderlyingBase<ContractSidePolicy.Buy>
		{
			public SyntheticUnderlyingLong() : base(CompoundType.SyntheticUnderlyingLong)
			{}
		}

		/// <summary>
		/// Uses the one-argument base constructor, so StrategyType is Default. It sits under
		/// SyntheticUnderlyingShort, a separate key, so it never meets SyntheticUnderlyingLong in
		/// one list.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class SyntheticUnderlyingShort : SyntheticUnderlyingBase<ContractSidePolicy.Sell>
		{
			public SyntheticUnderlyingShort() : base(CompoundType.SyntheticUnderlyingShort)
			{ }
		}
		#endregion

		#region Vertical Spread

		/// <summary>
		/// Same legs and sort as BullCallSpread but with puts. Unsupported under PutVertical, Bull.
		/// </summary>
		[StrategyPolicy("see: http://bug.tracker.example:8080/browse/CQGO-12" +
						"UDOS-8" +
						"For puts we would leave the BEAR spread, which would be:" +
						"Buy 1 Put, Strike 2" +
						"Sell 1 Put, Strike 1(Lower)" +
						"see: https://jira.tracker.example/browse/UDOS-8?focusedCommentId=37025&page=com.atlassian.jira.plugin.system.issuetabpanels:comment-tabpanel#comment-37025"
						, Unsupported = true)]
		internal class BullPutSpread : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Buy>,

													NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
													NoLeg,
													NoLeg,

													SortBySide.Asc>
		{
			public BullPutSpread() : base(CompoundType.PutVertical, StrategyType.Bull)
			{}
		}
		#endregion

		#region Back Spread


		/// <summary>
		/// A sold call plus a call at a higher strike, with QtyDependencyPolicy.MoreThan and the
		/// opposite side, sorted by strike.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class BackSpreadCall : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Sell>,

														NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.MoreThan, SideDependencyPolicy.Invert>,
														NoLeg,
														NoLeg,

														SortByStrike.Asc>
		{
			/// <summary>
			/// No base arguments are passed, so CompoundType and StrategyType come from the base's
			/// parameterless constructor. GetPolicy files this policy under whatever CompoundType
			/// that leaves.
			/// </summary>
			public BackSpreadCall()
			{}
		}
		
		/// <summary>
		/// Put mirror of BackSpreadCall with a LowerThan second strike, still sorted by strike
		/// ascending.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class BackSpreadPut : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Sell>,

														NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.LowerThan>, QtyDependencyPolicy.MoreThan, SideDependencyPolicy.Invert>,
														NoLeg,
														NoLeg,

														SortByStrike.Asc>
		{
			/// <summary>
			/// Like BackSpreadCall, this relies on the base's parameterless constructor for its
			/// CompoundType and StrategyType.
			/// </summary>
			public BackSpreadPut()
			{}
		}
		
		#endregion

		#region Unknown policies
		/// <summary>
		/// Single bought call. This uses the four-argument base form, which takes no sort type.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class CallLong : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Buy>,

																NoLeg,
																NoLeg,
																NoLeg>
		{
			/// <summary>
			/// Relies on the base's parameterless constructor for CompoundType and StrategyType.
			/// </summary>
			public CallLong()
			{}
		}
		
		/// <summary>
		/// Single sold call in the four-argument base form.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class CallShort : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Sell>,

																NoLeg,
																NoLeg,
																NoLeg>
		{
			public CallShort()
			{}
		}

		
		#region Christmas Tree

		/// <summary>
		/// A bought call and two more calls, each at a higher strike and on the opposite side of
		/// its predecessor. The fourth slot is NoLeg and legs sort by strike.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class ChristmasTreeCallLong : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Buy>,

																		NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
																		NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
																		NoLeg,

																		SortByStrike.Asc>
		{
			public ChristmasTreeCallLong()
			{}
		}

		/// <summary>
		/// Same chain as ChristmasTreeCallLong but starting from a sold call.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class ChristmasTreeCallShort : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Sell>,

															NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
															NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
															NoLeg,

															SortByStrike.Asc>
		{
			public ChristmasTreeCallShort()
			{}
		}

		/// <summary>
		/// A sold put. The second put is at a higher strike on the same side; the third is higher
		/// again on the opposite side.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class ChristmasTreePutLong : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Sell>,

																		NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,
																		NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,

																		NoLeg,
																		SortByStrike.Asc>
		{
			public ChristmasTreePutLong()
			{}
		}

		/// <summary>
		/// Same put chain as ChristmasTreePutLong but starting from a bought put.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class ChristmasTreePutShort : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Buy>,

																NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,
																NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
																NoLeg,

																SortByStrike.Asc>
		{
			public ChristmasTreePutShort()
			{}
		}
		#endregion

		/// <summary>
		/// A bought call plus a call at a higher strike on the opposite side, with
		/// QtyDependencyPolicy.Ignore leaving the ratio open.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class DeltaNeutralCallRatio : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Buy>,

																NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Ignore, SideDependencyPolicy.Invert>,
																NoLeg,
																NoLeg,

																SortByStrike.Asc>
		{
			public DeltaNeutralCallRatio()
			{}
		}
		
		/// <summary>
		/// A bought future. The second leg is an option of fixed Put type via SameUnderlyingAsBase,
		/// with month ignored and the same side. The third leg inverts the option type in the same
		/// month at a higher strike on the opposite side. Legs sort by contract type, then side
		/// ascending.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class FenceLong : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Futures, OptionTypePolicy.Ignore, ContractSidePolicy.Buy>,

												NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.SameUnderlyingAsBase, ExpirationMonthPolicy.Ignore, OptionTypeDependencyPolicy.Put, StrikeDependencyPolicy.Ignore>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,
												NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Invert, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
												NoLeg,

												MultiSort<SortByContractType.Asc, SortBySide.Asc>>
		{
			public FenceLong()
			{}
		}
		
		/// <summary>
		/// Same legs as FenceLong but starting from a sold future and sorting side descending.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class FenceShort : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Futures, OptionTypePolicy.Ignore, ContractSidePolicy.Sell>,

												NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.SameUnderlyingAsBase, ExpirationMonthPolicy.Ignore, OptionTypeDependencyPolicy.Put, StrikeDependencyPolicy.Ignore>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,
												NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Invert, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
												NoLeg,

												MultiSort<SortByContractType.Asc, SortBySide.Desc>>
		{
			public FenceShort()
			{}
		}
		
		#region Iron Butterfly

		/// <summary>
		/// A bought call. The second leg, checked against the first, is a call at a higher strike
		/// on the opposite side. The third inverts the type at a higher strike on the opposite
		/// side. The fourth keeps the type at a higher strike on the same side. Legs sort by
		/// strike.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class IronButterflyGutLong : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Buy>,

														NthLegPolicy<OptionDependencyPolicy<AbsoluteLegReference.First, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
														NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Invert, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
														NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,

														SortByStrike.Asc>
		{
			public IronButterflyGutLong()
			{}
		}
		
		/// <summary>
		/// Same legs as IronButterflyGutLong but starting from a sold call.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class IronButterflyGutShort : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Sell>,

														NthLegPolicy<OptionDependencyPolicy<AbsoluteLegReference.First, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
														NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Invert, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
														NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.SameType, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,

														SortByStrike.Asc>
		{
			public IronButterflyGutShort()
			{}
		}
		
		#endregion

		#region Put Options

		/// <summary>
		/// Single bought put in the four-argument base form.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class PutLong : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Buy>, 

																NoLeg,
																NoLeg,
																NoLeg>
		{
			public PutLong()
			{}
		}
		
		/// <summary>
		/// Single sold put in the four-argument base form.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class PutShort : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Sell>,

																NoLeg,
																NoLeg,
																NoLeg>
		{
			public PutShort()
			{}
		}
		
		#endregion

		#region Semi Underlying Strategy

		/// <summary>
		/// A sold put plus a leg of the inverted type at a higher strike on the opposite side,
		/// sorted by strike.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class SemiUnderlyingLong : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Sell>,

												NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Invert, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
												NoLeg,
												NoLeg,

												SortByStrike.Asc>
		{
			public SemiUnderlyingLong()
			{}
			
			/// <summary>
			/// Overrides the shared strategy name with a fixed value for this policy only.
			/// </summary>
			public override string CQGStrategyName
			{
				get { return "semi-underlyinglong"; }
			}
		}
		
		/// <summary>
		/// Mirror of SemiUnderlyingLong starting from a bought put.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class SemiUnderlyingShort : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Buy>,

												NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Invert, StrikeDependencyPolicy.HigherThan>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
												NoLeg,
												NoLeg,

												SortByStrike.Asc>
		{
			public SemiUnderlyingShort()
			{}
			
			/// <summary>
			/// Overrides the shared strategy name with a fixed value for this policy only.
			/// </summary>
			public override string CQGStrategyName
			{
				get { return "semi-underlyingshort"; }
			}
		}
		
		#endregion

		#region Synthetic Strategy

		/// <summary>
		/// A bought future plus an option of fixed Put type on the same base contract and month, on
		/// the same side. Legs sort by contract type. Unsupported under Synthetic, CallLong.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class SyntheticCallLong : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Futures, OptionTypePolicy.Ignore, ContractSidePolicy.Buy>,

												NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Put, StrikeDependencyPolicy.Ignore>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,
												NoLeg,
												NoLeg,

												SortByContractType.Asc>
		{
			public SyntheticCallLong()
				: base(CompoundType.Synthetic, StrategyType.CallLong)
			{ }
		}
		
		/// <summary>
		/// A sold future plus a put on the same side. Unsupported under Synthetic, CallShort.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class SyntheticCallShort : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Futures, OptionTypePolicy.Ignore, ContractSidePolicy.Sell>,

												NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Put, StrikeDependencyPolicy.Ignore>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Same>,
												NoLeg,
												NoLeg,

												SortByContractType.Asc>
		{
			public SyntheticCallShort()
				: base(CompoundType.Synthetic, StrategyType.CallShort)
			{ }
		}
		
		/// <summary>
		/// A sold future plus a call of fixed type on the opposite side. Unsupported under
		/// Synthetic, PutLong.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class SyntheticPutLong : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Futures, OptionTypePolicy.Ignore, ContractSidePolicy.Sell>,

												NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Call, StrikeDependencyPolicy.Ignore>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
												NoLeg,
												NoLeg,

												SortByContractType.Asc>
		{
			public SyntheticPutLong()
				: base(CompoundType.Synthetic, StrategyType.PutLong)
			{ }
		}
		
		/// <summary>
		/// A bought future plus a call on the opposite side. Unsupported under Synthetic, PutShort.
		/// The four Synthetic policies use distinct StrategyType values.
		/// </summary>
		[StrategyPolicy(Unsupported = true)]
		internal class SyntheticPutShort : StrategyPolicy<FirstLegPolicy<ContractTypePolicy.Futures, OptionTypePolicy.Ignore, ContractSidePolicy.Buy>,

												NthLegPolicy<OptionDependencyPolicy<RelativeLegReference.Prev, BaseContractPolicy.Same, ExpirationMonthPolicy.Same, OptionTypeDependencyPolicy.Call, StrikeDependencyPolicy.Ignore>, QtyDependencyPolicy.Equal, SideDependencyPolicy.Invert>,
												NoLeg,
												NoLeg,

												SortByContractType.Asc>
		{
			public SyntheticPutShort()
				: base(CompoundType.Synthetic, StrategyType.PutShort)
			{ }
		}
		#endregion
		#endregion
		#endregion
		#endregion
	}
}
