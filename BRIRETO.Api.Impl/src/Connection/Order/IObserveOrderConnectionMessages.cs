/*
 * Attaches to an IOrderConnection through a single void Observe call.
 */
namespace BRIRETO.Api.Impl.Connection.Order
{
    internal interface IObserveOrderConnectionMessages
    {
        void Observe(IOrderConnection connection);
    }
}
