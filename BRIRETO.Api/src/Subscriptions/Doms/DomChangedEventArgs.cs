/*
 * Wraps one contract as read-only event data; the constructor stores whatever it is given.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Utils;
namespace BRIRETO.Api.Subscriptions.Doms
{
    public sealed class DomChangedEventArgs : GFApiEventArgs
    {
        public DomChangedEventArgs(IContract contract) => this.Contract = contract;
        public IContract Contract { get; }
    }
}
