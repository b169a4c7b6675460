/*
 * Extends the public connection API with two admin operations, setting the brand ID and adding a
 * message layer. Connection behaviour comes from the ConnectionApi base, which receives the order,
 * price and aggregate server connection APIs and the sessions API. Each admin call is passed
 * straight on to its injected handler, and this class adds no state of its own.
 */
using BRIRETO.Api.Connection;
using BRIRETO.Api.Connection.Sessions;
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Api.Impl.Connection.Order;
using BRIRETO.Api.Impl.Connection.Price;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Layers;
using BRIRETO.Api.Internal.Connection;
using BRIRETO.Api.Internal.Layers;
using OrderServerConnectionApi = BRIRETO.Api.Impl.Connection.Order.OrderServerConnectionApi;
using PriceServerConnectionApi = BRIRETO.Api.Impl.Connection.Price.PriceServerConnectionApi;
using BRIRETO.Api.Impl.Config;

namespace BRIRETO.Api.Internal.Impl.Connection
{
    internal class ConnectionAdminApi : ConnectionApi, IConnectionAdminApi
    {
        private readonly ISetBrandID _setBrandID;
        private readonly IApiAddLayer _apiAddLayer;


        /// <summary>
        /// The two admin collaborators are stored here, and the remaining dependencies go unchanged
        /// to the base constructor.
        /// </summary>
        internal ConnectionAdminApi(IApiAddLayer apiAddLayer, ISetBrandID setBrandID,
                                    IOrderServerConnectionApi orderServerConnectionApi,
                                    IPriceServerConnectionApi priceServerConnectionApi,
                                    AggregateServerConnectionApi aggregateServerConnectionApi,
                                    ISessionsApi sessionsApi)
            : base(orderServerConnectionApi, priceServerConnectionApi, aggregateServerConnectionApi, sessionsApi)
        {
            _setBrandID = setBrandID;
            _apiAddLayer = apiAddLayer;
        }


        public void SetBrandID(int brandID)
        {
            // Only forwards the value, so any validation or effect of the brand ID depends on the
            // ISetBrandID implementation.
            _setBrandID.Set(brandID);
        }

        public void AddLayer(MessageLayer layer)
        {
            // Hands the layer to IApiAddLayer, which decides where it sits among the other layers,
            // for example by its Priority.
            _apiAddLayer.AddLayer(layer);
        }
    }
}
