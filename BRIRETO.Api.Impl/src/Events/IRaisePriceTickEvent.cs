/*
 * Raises a price tick; the signature matches the price change raiser.
 */
using BRIRETO.Api.Contracts;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaisePriceTickEvent
    {
        void Raise(IContract contract, IPrice price);
    }
}
