/*
 * Adds price metric timestamps to the public contract interface.
 */
namespace BRIRETO.Api.Internal.Contracts {
    
    public interface IAdminContract : BRIRETO.Api.Contracts.IContract {
        IPriceMetrics PriceMetrics { get; }
    }
}
