/*
 * Typed order-version identifier over the ID base. One factory takes a raw int; the other reuses
 * an OrderID's number.
 */
using BRIRETO.Api.Utils;


namespace BRIRETO.Api.Orders.Versions
{
    /// <summary>
    /// Unique identifier of an order's version.
    /// </summary>
    public sealed class VersionID : ID<VersionID>
    {
        public VersionID(int id) :
            base(id) { }


        public static VersionID Create(int id)
        {
            return new VersionID(id);
        }


        /// <summary>
        /// Order 42 yields version 42.
        /// </summary>
        public static VersionID Create(OrderID id)
        {
            return Create(id.Value);
        }
    }
}
