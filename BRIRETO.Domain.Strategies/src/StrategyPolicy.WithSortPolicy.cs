/*
 * Defines a generic strategy policy built from one first-leg policy, three further leg policies
 * and a sort policy, plus an attribute for tagging policy classes. The constructor counts the
 * legs, treating each later-leg type other than NoLeg as a real leg. Check first rejects a wrong
 * leg count. It then sorts the legs with the shared sort policy, unless only rules are checked.
 * Next it runs the first-leg policy and then each later-leg policy in order, and finally reports a
 * missing leg whose policy may not be skipped. Descriptions, details and text output all pass the
 * same leg policies to PolicyDescriber.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using BRIRETO.Domain.Common;
using BRIRETO.Domain.Strategies.Values;

namespace BRIRETO.Domain.Strategies
{
    public abstract class StrategyPolicy<T1LegPolicy, T2LegPolicy, T3LegPolicy, T4LegPolicy, TSortPolicy> : ValidStrategyPolicy  
       where T1LegPolicy : IFirstLegPolicy, new()
       where T2LegPolicy : INthLegPolicy, new()
       where T3LegPolicy : INthLegPolicy, new()
       where T4LegPolicy : INthLegPolicy, new()
        where TSortPolicy:ISortPolicy, new()
    {
        public override List<LegDescription[]> LegDescriptions => new List<LegDescription[]>(PolicyDescriber.GetDescriptions(_firstLeg, _nthLegPolicies));
        public override List<LegDetails[]> LegDetails => new List<LegDetails[]>(PolicyDescriber.GetDetails(_firstLeg, _nthLegPolicies));

        private readonly IFirstLegPolicy _firstLeg = new T1LegPolicy();
        /// <summary>
        /// Slot order follows leg index minus one, so slot 0 (GetNthLegPolicy(0)) governs the
        /// second leg.
        /// </summary>
        private readonly INthLegPolicy[] _nthLegPolicies = {new T2LegPolicy(), new T3LegPolicy(), new T4LegPolicy()};

        private readonly int _legsNo;

        public override int LegCount => _legsNo;

        public override StrategyType StrategyType { get; }

        public StrategyPolicy() : this(CompoundType.Unknown, StrategyType.Default)
        {}

        protected StrategyPolicy(CompoundType compoundType, StrategyType strategyType)
            : base(compoundType)
        {
            // The first leg is always counted; for example, <A, B, NoLeg, NoLeg, S> gives B one
            // more leg, so the count is 2.
            _legsNo = 1;

            foreach (Type type in new[] { typeof(T2LegPolicy), typeof(T3LegPolicy), typeof(T4LegPolicy) })
                if (type != typeof(NoLeg))
                    _legsNo++;

            StrategyType = strategyType;
        }
        public override IFirstLegPolicy GetFirstLegPolicy() => _firstLeg;

        public override INthLegPolicy GetNthLegPolicy(int index)
        {
            if (index < 0 || index >= _nthLegPolicies.Length)
                throw new IndexOutOfRangeException($"No Nth leg policy with ");

            return _nthLegPolicies[index];
        }

        /// <summary>
        /// Passing true stops at the first failing leg, and the per-leg results are thrown away.
        /// </summary>
        public override CheckResult Check<T>(T[] compoundLegs) => Check(compoundLegs, out _, true);

        public override CheckResult Check<T>(T[] compoundLegs, out Dictionary<int, LegValidationResult> invalidLegs) =>
            Check(compoundLegs, out invalidLegs, false);

        /// <summary>
        /// Rules-only checking skips sorting, so the legs are validated in the order the caller
        /// supplied them.
        /// </summary>
        public override CheckResult CheckRules<T>(T[] compoundLegs, out Dictionary<int, LegValidationResult> invalidLegs) =>
            Check(compoundLegs, out invalidLegs, false, true);

        public override T[] SortLegs<T>(T[] source)
        {
            // One instance of each sort policy type is shared by every strategy policy that uses
            // it.
            TSortPolicy sort = Singleton<TSortPolicy>.Instance;
            return sort.Sort(source).ToArray();
        }

        internal CheckResult Check<T>(T[] compoundLegs, out Dictionary<int, LegValidationResult> invalidLegs, bool stopOnFirstFail, bool checkRulesOnly = false)
            where T : ICompoundLeg
        {
            invalidLegs = new Dictionary<int, LegValidationResult>();
            // A length mismatch marks every supplied leg Invalid. An empty array also fails here,
            // because the count is at least 1, so legs[0] is never read on empty input.
            if (_legsNo > -1 && _legsNo != compoundLegs.Length)
            {
                for (int i = 0; i < compoundLegs.Length; i++)
                    invalidLegs.Add(i, LegValidationResult.Invalid);
                return CheckResult.Fail("Unsupported number of legs");
            }

            StringBuilder sb = new StringBuilder();
            
            T[] legs = checkRulesOnly ? compoundLegs : SortLegs(compoundLegs);
            
            var res = _firstLeg.IsValid(legs[0]);
            var continueCheck = res == LegValidationResult.Valid;
            if (res != LegValidationResult.Valid)
            {
                invalidLegs.Add(0, res);
                sb.AppendLine($"Invalid leg #0");
            }

            // If the first leg fails and stopOnFirstFail is set, no later leg is examined.
            if (continueCheck || !stopOnFirstFail)
            {
                for (int i = 1; i < _legsNo; i++)
                {
                    // Each later policy sees the whole leg array and the failures found so far, so
                    // it can judge leg i against the earlier legs.
                    res = _nthLegPolicies[i - 1].IsValid(legs, i, invalidLegs);
                    if (res != LegValidationResult.Valid)
                    {
                        invalidLegs.Add(i, res);
                        sb.AppendLine($"Invalid leg #{i}");
                        if (stopOnFirstFail)
                            break;
                    }
                }
            }

            if (invalidLegs.Count > 0)
                return CheckResult.Fail(sb.ToString().TrimEnd());

            // This scans the policy slots past the counted legs. With 2 legs, slots 1 and 2 (legs
            // #2 and #3) are checked, and the first slot that cannot be skipped is reported as
            // Missed.
            for (int i = _legsNo - 1; i < _nthLegPolicies.Length; i++)
                if (!_nthLegPolicies[i].ShouldBeSkipped)
                {
                    invalidLegs.Add(i + 1, LegValidationResult.Missed);
                    return CheckResult.Fail("Missed leg #" + (i + 1));
                }
        

            return CheckResult.Success;
        }

        public override string ToString() => PolicyDescriber.Describe(this, _firstLeg, _nthLegPolicies);

        public override string DetailsFor(OrderSide side) =>
            PolicyDescriber.DescribeInDetail(this, _firstLeg, _nthLegPolicies, side);
    }

    /// <summary>
    /// Comment defaults to an empty string, and Unsupported can be set as a named argument.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class StrategyPolicyAttribute : Attribute
    {
        public string Comment { get; }
        public bool Unsupported { get; set; }

        public StrategyPolicyAttribute() : this(string.Empty)
        { }

        public StrategyPolicyAttribute(string comment) 
            => Comment = comment;
    }
}
