/*
 * Exposes RiskLimitDetailsReceived, a name that differs from the interface's, carrying
 * RiskLimitDataReceivedEventArgs.
 */
using BRIRETO.Api.Internal.Risk;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRiskLimitDataReceivedEvent
    {
        event GFApiEventHandler<RiskLimitDataReceivedEventArgs> RiskLimitDetailsReceived;
    }
}
