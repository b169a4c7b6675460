/*
 * Raises a price change for a contract with its IPrice.
 */
using BRIRETO.Api.Contracts;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaisePriceChangedEvent
    {
        void Raise(IContract contract, IPrice price);
    }
}
