using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Orders
{
	internal class OrderChild<T> where T : ID<T>
	{
		public T ID { get; set; }
		public Order Order { get; }

		internal OrderChild( T pID, Order order )
		{
			ID = pID;
			Order = order;
		}
	}
}
