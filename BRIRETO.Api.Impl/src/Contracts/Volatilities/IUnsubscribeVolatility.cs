/*
 * Ends the volatility subscription; Unsubscribe takes no contract list.
 */
namespace BRIRETO.Api.Impl.Contracts.Volatilities
{
    internal interface IUnsubscribeVolatility
    {
        void Unsubscribe();
    }
}
