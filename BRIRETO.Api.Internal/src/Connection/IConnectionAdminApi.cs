/*
 * Extends IConnectionApi with a brand number setter and with adding a MessageLayer to the
 * connection's message handling.
 */
using BRIRETO.Api.Connection;
using BRIRETO.Api.Internal.Layers;

namespace BRIRETO.Api.Internal.Connection {

    public interface IConnectionAdminApi : IConnectionApi {
        void SetBrandID(int brandID);
        void AddLayer(MessageLayer layer);
    }

}
