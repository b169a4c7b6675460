/*
 * Holds, without change after construction, one risk limit's key together with its current, new
 * and awaiting-approval values and a submitter string. ProcessRisks.SerializeAll reads Limit
 * first, then ApproveLimit, then NewLimit.
 */
using BRIRETO.Api.Internal.Risk;
using LanguageExt;

namespace BRIRETO.Api.Impl.Risk
{
    internal class RiskLimitData : IRiskLimitData
    {
        public IRiskLimitEntity Key { get; }
        public Option<IRiskLimitValue> Limit { get; }
        public Option<IRiskLimitValue> NewLimit { get; }
        public Option<IRiskLimitValue> ApproveLimit { get; }
        public string Submitter { get; }

        public RiskLimitData(IRiskLimitEntity key, Option<IRiskLimitValue> limit, Option<IRiskLimitValue> newLimit, Option<IRiskLimitValue> approveLimit, string submitter)
        {
            Key = key;
            Limit = limit;
            NewLimit = newLimit;
            ApproveLimit = approveLimit;
            Submitter = submitter;
        }
    }
}
