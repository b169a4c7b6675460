using BRIRETO.ProtoSharp.Tags;
using System.Collections.Generic;

namespace BRIRETO.Api.Msgs.Risk
{
    /// <summary>
    /// Represents a response with values of multiple risk limits (for a given owner).
    /// </summary>
    public class RiskResponse
    {
        /// <summary>Changed frozen account list and reasons.</summary>
        [Tag(1)]
        public FrozenRiskAccountsMsg FrozenRiskAccounts;

        /// <summary>Values of the risk limits.</summary>
        [Tag(2)]
        public List<RiskLimitValueMsg> Values;

        /// <summary>Values of the margin level risk limits.</summary>
        [Tag(3)]
        public List<RiskLimitMarginLevelMsg> MarginLevels;
    }
}
