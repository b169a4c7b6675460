using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Contracts.Continuous
{
    /// <summary>Defines a spot month rule for a set of contracts</summary>
    public class SpotMonthSplicingRuleMsg
    {
        /// <summary>Delta of days from expiration at which spot month should switch</summary>
        [Tag(1)]
        public int DeltaDays;
    }
}
