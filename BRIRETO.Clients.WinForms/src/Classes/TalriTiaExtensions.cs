/*
 * Extension methods on ITalriTia that cancel an existing price or greeks subscription for a
 * contract. Each searches the client's current subscriptions of that kind for one whose contract
 * ID matches and, if found, calls Unsubscribe through Try.Execute. When there is no match, nothing
 * happens.
 */
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Subscriptions.Greeks;
using BRIRETO.Api.Subscriptions.Price;

namespace BRIRETO.Clients.WinForms.Classes
{
    /// <summary>
    /// Useful minor extensions to <see cref="ITalriTia" />
    /// </summary>
    public static class TalriTiaExtensions
    {
        public static void UnsubscribePrice(this ITalriTia client, IContract contract)
        {
            client.Subscriptions.Get().OfType<IPriceSubscription>().Find(subs => subs.Contract.ID == contract.ID)
                .IfSome(subs => Try.Execute(subs.Unsubscribe));
        }

        /// <summary>
        /// Despite its name, this removes the greeks subscription for the contract.
        /// </summary>
        public static void UnsubscribeImpliedVolatility(this ITalriTia client, IContract contract)
        {
            client.Subscriptions.Get().OfType<IGreeksSubscription>().Find(subs => subs.Contract.ID == contract.ID)
                .IfSome(subs => Try.Execute(subs.Unsubscribe));
        }
    }
}
