/*
 * Raises receipt of risk limit data as a read-only list of IRiskLimitData.
 */
using BRIRETO.Api.Internal.Risk;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseRiskLimitDataReceivedEvent
    {
        void Raise(IReadOnlyList<IRiskLimitData> riskLimitData);
    }
}
