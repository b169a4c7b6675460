using System.Collections.Generic;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Bars;

namespace BRIRETO.Api.Impl.Subscriptions.Bars
{
    internal interface IApiSubscribeBars
    {
        IBarSubscription Subscribe(ContractID contractID, Duration duration, BarDescription description);
        IReadOnlyList<string> Validate(ContractID contractID, Duration duration, BarDescription description);
    }
}
