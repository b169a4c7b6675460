/*
 * Defines external order kinds; Normal is zero, so it is the default value.
 */
namespace BRIRETO.Api.Values.Orders
{
    public enum ExtOrderType
    {
        Normal,
        OCO,
        OSO
    }
}
