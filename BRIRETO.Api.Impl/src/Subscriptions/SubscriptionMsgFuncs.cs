/*
 * Converts a subscription into outgoing subscribe and unsubscribe messages. ToMessage fills the
 * request from the contract, the bar description and dates computed by the private helpers.
 * ToUnsubscribeReq carries only the identifying fields.
 */
using BRIRETO.Api.Impl.Contracts.Continuous;
using BRIRETO.Api.Msgs.Price.Sent.Subscriptions;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Values.Subscriptions;
using LanguageExt;
using System;

namespace BRIRETO.Api.Impl.Subscriptions
{
    internal static class SubscriptionMsgFuncs
    {
        internal static SubscribeMsg ToMessage(this Subscription subs)
        {
            var msg = new SubscribeMsg
            {
                ContractID = subs.Contract.ID.Value,
                ContinuousContractRule = subs.Contract.IsContinuous
                    ? subs.Contract.BaseContract.ContinuousContractRule.ToMessage(subs.Contract.BaseContract.ID)
                    : null,
                Subscribe = subs.IsOpenEnd() ? SubscribeType.Subscribe : SubscribeType.Load,
                SubscriptionID = subs.ID.Value,
                StartDate = subs.GetMessageStart(),
                EndDate = subs.GetMessageEnd(),
                Amount = subs.Amount ?? 0,
                Type = subs.Type,
                Interval = subs.IntInterval,
                IgnoreSessionBoundaries = subs.IgnoreSessionBoundaries,
                UnderlyingRequest = subs.BarDescription.SubDescription == null
                    ? null
                    : new SubscribeMsg
                    {
                        Type = subs.BarDescription.SubDescription.Type,
                        Interval = subs.BarDescription.SubDescription.Interval,
                        IgnoreSessionBoundaries = subs.BarDescription.SubDescription.IsIgnoreSessionBoundaries
                    }
            };

            return msg;
        }


        internal static UnsubscribeMsg ToUnsubscribeReq(this Subscription subs)
            => new UnsubscribeMsg
            {
                ContractID = subs.Contract.ID.Value,
                SubscriptionID = subs.ID.Value,
                Type = subs.Type,
                IgnoreSessionBoundaries = subs.IgnoreSessionBoundaries
            };


        /// <summary>
        /// An explicit end is used as given. Without one, updatable subscriptions send
        /// DateTime.MaxValue and others send one second less, which is MaxValue minus 1 s.
        /// </summary>
        private static DateTime GetMessageEnd(this Subscription subs) => subs.End.Match(end => end,
            () => subs.Updatable ? DateTime.MaxValue : DateTime.MaxValue - TimeSpan.FromSeconds(1));

        private static DateTime GetMessageStart(this Subscription subs)
        {
            // Start is chosen in order: LastUpdate if it is not MinValue, then Start, then End,
            // then DateTime.MinValue.
            return subs.LastUpdate != DateTime.MinValue ? subs.LastUpdate : subs.Start.Match(start => start, () => subs.End.Match(end => end, () => DateTime.MinValue));
        }

        private static bool IsOpenEnd(this Subscription subs) => subs.Duration.Continuity == Continuity.Continuous;
    }
}
