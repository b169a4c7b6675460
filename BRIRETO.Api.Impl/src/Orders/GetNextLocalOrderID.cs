/*
 * Hands out local order IDs -1, -2, -3 and so on. Interlocked makes each decrement atomic, so
 * concurrent callers get distinct IDs.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using BRIRETO.Api.Orders;

namespace BRIRETO.Api.Impl.Orders
{
	[ SuppressMessage( "ReSharper", "InconsistentlySynchronizedField" ) ]
	internal class GetNextLocalOrderID : IGetNextLocalOrderID
	{
		private int _lastID;

		public OrderID Get()
		{
			return OrderID.Create( Interlocked.Decrement( ref _lastID ) );
		}
	}
}
