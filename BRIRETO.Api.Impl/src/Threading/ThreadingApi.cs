/*
 * Public threading facade that forwards Advance to IAdvanceApi and every invoke call to IApiInvoke
 * unchanged; AdvanceApi implements both interfaces, so both may be one object that runs queued
 * work during Advance.
 */
using System;
using System.Threading;
using BRIRETO.Api.Threading;

namespace BRIRETO.Api.Impl.Threading
{
	internal class ThreadingApi : IThreadingApi
	{
		private readonly IAdvanceApi _advanceApi;
		private readonly IApiInvoke _apiInvoke;

		public ThreadingApi(
			IAdvanceApi advanceApi,
			IApiInvoke apiInvoke)
		{
			_advanceApi = advanceApi;
			_apiInvoke = apiInvoke;
		}

		public void Advance()
		{
			_advanceApi.Advance();
		}

		public void Invoke(Action action)
		{
			_apiInvoke.Invoke(action);
		}

		public T Invoke<T>(Func<T> func)
		{
			return _apiInvoke.Invoke(func);
		}

		public void BeginInvoke(Action action)
		{
			_apiInvoke.BeginInvoke(action);
		}

		public void BeginDelayedInvoke(TimeSpan delay, Action action, CancellationToken token)
		{
			_apiInvoke.BeginDelayedInvoke(delay, action, token);
		}
	}
}
