/*
 * Wraps Monitor.Enter and Monitor.Exit on one object; disposing only releases the monitor, so
 * Enter must first be called on the same thread.
 */
using System;
using System.Threading;

namespace BRIRETO.Domain.OrderStrategies
{
	public class Lock<T> : IDisposable
	{
		private readonly T Object;

		public Lock(T obj)
		{
			Object = obj;
		}

		public void Enter()
		{
			Monitor.Enter(Object);
		}

		public void Release()
		{
			Monitor.Exit(Object);
		}

		void IDisposable.Dispose()
		{
			Release();
		}
	}
}
