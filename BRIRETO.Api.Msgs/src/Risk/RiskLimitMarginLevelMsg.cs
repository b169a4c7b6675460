/*
 * Carries a margin-level risk limit for an owner: a level, an optional limit and an optional
 * margin whose unit is set by MarginType, serialized under tags 15 to 18.
 */
#region

using BRIRETO.Api.Values.Risk;
using BRIRETO.ProtoSharp.Tags;

#endregion

namespace BRIRETO.Api.Msgs.Risk
{
    public class RiskLimitMarginLevelMsg : RiskLimitMsg
    {
        [Tag(15)] public int Level;
        [Tag(16)] public int? Limit;
        [Tag(17)] public double? Margin;
        [Tag(18)] public MarginType MarginType;

        public RiskLimitMarginLevelMsg()
        {
        }

        public RiskLimitMarginLevelMsg(RiskLimitOwner owner, int level, int? limit = null, double? margin = null, MarginType margintype = MarginType.Percentage) : base(owner)
        {
            Level = level;
            Limit = limit;
            Margin = margin;
            MarginType = margintype;
        }

        /// <summary>
        /// Counts as empty when neither Limit nor Margin is set, whatever Level and MarginType
        /// hold.
        /// </summary>
        public override bool IsEmpty => Limit == null && Margin == null;

        public override LimitType LimitType => LimitType.MarginLevel;
    }
}
