/*
 * Pairs a settable ID of type T with the Order it belongs to.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Orders
{
	internal class OrderChild<T> where T : ID<T>
	{
		public T ID { get; set; }
		public Order Order { get; }

		internal OrderChild( T id, Order order )
		{
			ID = id;
			Order = order;
		}
	}
}
