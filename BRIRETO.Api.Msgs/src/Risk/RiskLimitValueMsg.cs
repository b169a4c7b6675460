/*
 * Adds a limit type and an optional numeric value to a RiskLimitMsg and exposes them through its
 * overridable members.
 */
using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Values.Risk;

namespace BRIRETO.Api.Msgs.Risk
{
    /// <summary>Defines a risk limit with a specific value.</summary>
    public class RiskLimitValueMsg : RiskLimitMsg
    {
        /// <summary>Type of a limit (quantity, initial margin, usage, etc.)</summary>
        [Tag(15)]
        public LimitType Type;
        
        /// <summary>Quantity alert threshold (null if empty).</summary>
        [Tag(16)]
        public double? Value;
        
        /// <summary>
        /// A limit with a Type but no Value counts as empty.
        /// </summary>
        public override bool IsEmpty { get { return !Value.HasValue; } }
        public override LimitType LimitType { get { return Type; } }
    }
}
