using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Contracts.Base;
using BRIRETO.Api.Msgs.Order.Received.Contracts;

namespace BRIRETO.Api.Impl.Subscriptions.Continuous
{
    internal interface IContinuousSubscriptionMachine
    {
        void ProcessProductCalendar(ProductCalendarInfoMsg calendar, BaseContract baseContract);
        void ProcessContract(Contract contract);
        void ProcessOffsets(Contract contract);
        void Start();
        void Stop();
        void Reset();
        void Subscribe(ContinuousSubscription subscription);
        void Unsubscribe(ContinuousSubscription subscription);
        void UpdateSubscription(ContinuousSubscription subscription);
    }
}
