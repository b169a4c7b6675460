/*
 * Selects which connection IConnectionApi.GetConnection returns: Order or Price.
 */
namespace BRIRETO.Api.Connection
{
    public enum ServerType
    {
        Order,
        Price
    }
}
