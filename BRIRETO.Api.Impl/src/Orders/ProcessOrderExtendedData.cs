/*
 * Attaches the trailing-stop and iceberg data from an extended-data message to one version of a
 * stored order. A missing order or a missing version is only logged.
 */
namespace BRIRETO.Api.Impl.Orders
{
    using Api.Orders;
    using Api.Orders.ExtendedData;
    using Api.Orders.Versions;
    using LanguageExt;
    using Logging;
    using Msgs.Order.Received.Orders;
    using Msgs.Orders.Ext;
    using Versions;

    internal class ProcessOrderExtendedData : IProcessOrderExtendedData
    {
        private readonly IOrders _orders;
        private readonly IApiLog _log;

        public ProcessOrderExtendedData(IOrders orders, IApiLog log)
        {
            _orders = orders;
            _log = log;
        }

        public void Process(OrderExtendedDataMsg response)
        {
            _orders.Get(OrderID.Create(response.OrderID)).Match(
                order => { Process(response, order); },
                () => { _log.LogCore($"Order {response.OrderID} not found for order extended data"); });
        }

        /// <summary>
        /// The found version is not edited in place. VersionFactories.Create builds a version from
        /// it plus the optional trailing-stop data (reference price and delta) and iceberg data
        /// (drip quantity), and Set stores that version back in the order's versions.
        /// </summary>
        private void Process(OrderExtendedDataMsg response, Order order)
        {
            order.Versions.Lookup(VersionID.Create(response.VersionID)).Match(
                version =>
                {
                    order.Versions.Set(VersionFactories.Create(version,
                        response.TrailingStopData.Optional().Map(tsdata => new TrailingStopData(tsdata.ReferencePrice, tsdata.Delta)),
                        response.Iceberg.Optional().Map(icebergData => new IcebergData(icebergData.DripQty))
                    ));
                },
                () => { _log.LogCore($"Version {response.VersionID} not found in order {response.OrderID} for order extended data"); });
        }
    }
}
