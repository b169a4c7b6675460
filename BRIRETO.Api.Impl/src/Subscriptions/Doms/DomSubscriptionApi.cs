/*
 * Exposes DOM subscriptions to clients by delegation. Handlers added to DomChanged go straight to
 * the shared IDomChangedEvent, and Subscribe passes the contract ID to IApiSubscribeDom and
 * returns its result.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Subscriptions.Doms;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Subscriptions.Doms
{
    /// <summary>
    ///     Public API for subscribing to DOM updates
    /// </summary>
    internal class DomSubscriptionApi : IDomSubscriptionApi
    {
        private readonly IApiSubscribeDom _apiSubscribeDom;
        private readonly IDomChangedEvent _domChangedEvent;


        public DomSubscriptionApi(IDomChangedEvent domChangedEvent, IApiSubscribeDom apiSubscribeDom)
        {
            _domChangedEvent = domChangedEvent;
            _apiSubscribeDom = apiSubscribeDom;
        }

        /// <summary>
        /// No handlers are stored here; adding or removing a handler changes the shared event
        /// directly.
        /// </summary>
        public event GFApiEventHandler<DomChangedEventArgs> DomChanged
        {
            add => _domChangedEvent.DomChanged += value;
            remove => _domChangedEvent.DomChanged -= value;
        }

        public IDomSubscription Subscribe(ContractID contractID)
        {
            return _apiSubscribeDom.Subscribe(contractID);
        }
    }
}
