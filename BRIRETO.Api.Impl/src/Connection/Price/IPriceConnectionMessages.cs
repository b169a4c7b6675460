/*
 * Attaches to an IPriceConnection through a single void Observe call, like the order-side
 * observer.
 */
namespace BRIRETO.Api.Impl.Connection.Price
{
    internal interface IPriceConnectionMessages
    {
        void Observe(IPriceConnection connection);
    }
}
