/*
 * Finds a fill by scanning every order's Fills in turn and returning the first match. When none
 * matches, FirstOrDefault yields the default Option, which LanguageExt treats as None.
 */
using System.Linq;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders.Fills;
using LanguageExt;


namespace BRIRETO.Api.Impl.Orders.Fills
{
    internal class GetFill : IGetFill
    {
        private readonly IOrders _orders;

        public GetFill(IOrders orders)
        {
            _orders = orders;
        }

        public Option<Fill> Get(FillID fillID)
        {
            return _orders.Get()
                .Select(order => order.Fills.Lookup(fillID))
                .FirstOrDefault(f => f.IsSome);
        }
    }
}
