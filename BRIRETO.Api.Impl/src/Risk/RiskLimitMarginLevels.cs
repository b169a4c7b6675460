/*
 * A risk limit value made of margin tiers indexed by level number. Update applies one
 * RiskLimitMarginLevelMsg to a live instance and keeps deleted tiers as flagged entries. MergeWith
 * applies another instance to a copy, removing the tiers the other flags as deleted and replacing
 * the rest. The value is cleared when it holds no tiers, and it is marked deleted when its tiers
 * are gone or, after Update, all of them are flagged deleted.
 */
namespace BRIRETO.Api.Impl.Risk
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using BRIRETO.Api.Accounts;
    using BRIRETO.Api.Contracts;
    using BRIRETO.Api.Exchanges;
    using BRIRETO.Api.Impl.Strings;
    using BRIRETO.Api.Internal.Risk;
    using BRIRETO.Api.Msgs;
    using BRIRETO.Api.Msgs.Risk;
    using BRIRETO.Api.Traders.Categories;
    using BRIRETO.Api.Values;
    using BRIRETO.Api.Values.Contracts;
    using BRIRETO.Api.Values.Risk;

    using LanguageExt;

    using static LanguageExt.Prelude;

    internal class RiskLimitMarginLevels : RiskLimitValue, IRiskLimitMarginLevels
    {
        /// <summary>
        /// Maps a level number to its tier. Levels hands out a copy, so outside code cannot change
        /// this dictionary.
        /// </summary>
        private readonly Dictionary<int, IRiskLimitMarginLevel> _levels = new Dictionary<int, IRiskLimitMarginLevel>();

        public RiskLimitMarginLevels(Option<string> submitter) : base(false, submitter) { }

        public RiskLimitMarginLevels(IEnumerable<IRiskLimitMarginLevel> initialMarginLevels) : base(false, None)
        {
            if (initialMarginLevels == null) throw new ArgumentNullException(nameof(initialMarginLevels));

            var i = 0;
            // Numbers tiers in enumeration order; for example, three tiers get keys 0, 1 and 2.
            _levels = initialMarginLevels.ToDictionary(l => i++, l => l);
        }

        public int Count => _levels.Count;

        public IReadOnlyDictionary<int, IRiskLimitMarginLevel> Levels => new Dictionary<int, IRiskLimitMarginLevel>(_levels);

        public override bool IsCleared => _levels.Count == 0;

        public override IRiskLimitValue Cleared => new RiskLimitMarginLevels(None);

        public override IRiskLimitValue Clone()
        {
            var retVal = new RiskLimitMarginLevels(Submitter) { IsDeleted = IsDeleted, Submitter = Submitter };
            // Each tier is copied into a new object with IsDeleted reset to false, so the copy
            // shares no tier instances with the source.
            foreach (var pair in _levels)
                retVal._levels[pair.Key] = new RiskLimitMarginLevel(pair.Value.Value, pair.Value.Absolute, pair.Value.PositionLimit, false);
            return retVal;
        }

        public override IRiskLimitValue MergeWith(IRiskLimitValue value)
        {
            var other = value as IRiskLimitMarginLevels;
            if (other == null) return this;

            var retVal = (RiskLimitMarginLevels)Clone();
            // Example: this holds levels 0 and 1, and other holds level 1 flagged deleted and
            // level 2. The result holds 0 and 2 and is not deleted. IsDeleted follows the last
            // tier processed and becomes true only when a removal empties the dictionary.
            foreach (var pair in other.Levels)
            {
                if (pair.Value.IsDeleted)
                {
                    retVal._levels.Remove(pair.Key);
                    retVal.IsDeleted = retVal._levels.Count == 0;
                }
                else
                {
                    retVal._levels[pair.Key] = new RiskLimitMarginLevel(pair.Value.Value, pair.Value.Absolute, pair.Value.PositionLimit, false);
                    retVal.IsDeleted = false;
                }
            }

            retVal.Submitter = value.Submitter;

            return retVal;
        }

        internal override void Update(RiskLimitMsg data)
        {
            var marginLevelsMsg = data as RiskLimitMarginLevelMsg;
            if (marginLevelsMsg == null) return;

            // An empty, undeleted message removes the tier outright and leaves IsDeleted as it
            // was.
            if (marginLevelsMsg.IsEmpty && !marginLevelsMsg.IsDeleted)
            {
                _levels.Remove(marginLevelsMsg.Level);
                return;
            }

            // A missing margin or limit defaults to 0. A deleted message keeps the tier as a
            // flagged entry, and MergeWith removes that level from the target when this instance
            // is the one merged in.
            _levels[marginLevelsMsg.Level] = new RiskLimitMarginLevel(
                marginLevelsMsg.Margin.GetValueOrDefault(),
                marginLevelsMsg.MarginType == MarginType.Absolute,
                marginLevelsMsg.Limit.GetValueOrDefault(),
                marginLevelsMsg.IsDeleted);

            IsDeleted = _levels.All(l => l.Value.IsDeleted) || _levels.Count == 0;
        }

        /// <summary>
        /// Compares tier counts first, then pairs the tiers by ascending level number and compares
        /// Absolute, PositionLimit and Value. The level numbers themselves and the deleted flags
        /// are ignored, so levels {0, 2} and {1, 5} holding the same tiers compare equal.
        /// </summary>
        public override int CompareTo(IRiskLimitValue obj)
        {
            var other = obj as RiskLimitMarginLevels;

            var res = 0;
            var cnt = Count;
            res = cnt.CompareTo(other?.Count);
            if (res != 0) return res;

            var keys = _levels.Keys.OrderBy(k => k).ToList();
            var otherKeys = other?._levels.Keys.OrderBy(k => k).ToList();
            for (var i = 0; i < Count; i++)
            {
                var level = _levels[keys[i]];
                var otherLevel = other?._levels[otherKeys[i]];
                res = level.Absolute.CompareTo(otherLevel?.Absolute);
                if (res != 0) return res;
                res = level.PositionLimit.CompareTo(otherLevel?.PositionLimit);
                if (res != 0) return res;
                res = level.Value.CompareTo(otherLevel?.Value);
                if (res != 0) return res;
            }

            return 0;
        }

        public override int GetHashCode()
        {
            // Combines each tier's Absolute, PositionLimit and Value, leaving out level numbers
            // and deleted flags, the same fields CompareTo looks at.
            var hash = 17;
            foreach (var level in _levels)
            {
                hash = hash * 23 + level.Value.Absolute.GetHashCode();
                hash = hash * 23 + level.Value.PositionLimit.GetHashCode();
                hash = hash * 23 + level.Value.Value.GetHashCode();
            }

            return hash;
        }

        public IEnumerator<IRiskLimitMarginLevel> GetEnumerator()
        {
            // Yields tiers in dictionary order, which is not necessarily sorted by level.
            return _levels.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            // Joins the tiers with "; " in dictionary order, and prints "-" when there are no
            // tiers.
            return _levels?.Count > 0
                ? string.Join("; ", _levels.Values.Select(d => d.ToString()).ToArray())
                : "-";
        }

        public override string GetEditString()
        {
            return null;
        }
    }
}
