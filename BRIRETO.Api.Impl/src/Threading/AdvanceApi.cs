/*
 * Runs queued work on whichever thread calls Advance: each call runs the subscribed advance
 * callback, then drains actions queued by the invoke methods, then runs delayed actions that are
 * due. Subscribe must come before the first Advance, since both callbacks are called without a
 * null check.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BRIRETO.Api.Impl.Logging;

namespace BRIRETO.Api.Impl.Threading
{
	internal class AdvanceApi : IAdvanceApi, ISubscribeToApiAdvance, IApiInvoke
	{
		private class DelayedAction
		{
			public DateTime DueTime { get; }
			public Action Action { get; }
			public CancellationToken Token { get; }

			public DelayedAction(DateTime dueTime, Action action, CancellationToken token)
			{
				DueTime = dueTime;
				Action = action;
				Token = token;
			}
		}

		private readonly IGetTime _getTime;
		private readonly IApiLog _log;

		private Action<Exception> _onError;
		private Action _onAdvance;
		private readonly ConcurrentQueue<Action> _actionQueue = new ConcurrentQueue<Action>();
		private readonly List<DelayedAction> _delayedActions = new List<DelayedAction>();

		public AdvanceApi(IGetTime getTime, IApiLog log)
		{
			_getTime = getTime;
			_log = log;
		}

		public void Advance()
		{
			try
			{
				_onAdvance();

				while(_actionQueue.TryDequeue(out var action))
				{
					action();
				}

				RunDelayedActions();
			}
			catch(Exception e)
			{
				// A stack trace with a line containing ".sandbox." in any letter case is only
				// logged, and anything else goes to the error callback. Either way the rest of
				// this pass stops, and undrained actions wait for the next Advance.
				if(e.StackTrace
					.Split(new[] { '\n' })
					.Any(x=>x.ToLower().Contains(".sandbox.")))
				{
					_log.LogCore(e.Message);
				}
				else
				{
					_onError(e);
				}
			}
		}

		public void Subscribe(Action onAdvance, Action<Exception> onError)
		{
			_onAdvance = onAdvance;
			_onError = onError;
		}

		public void Invoke(Action action)
		{
			var gate = new ManualResetEventSlim();
			BeginInvoke(()=>
			{
				try
				{
					action();
				}
				finally
				{
					gate.Set();
				}
			});

			// Waits until Advance runs the action, so this must not be called on the thread that
			// calls Advance.
			gate.Wait();
		}

		public T Invoke<T>(Func<T> func)
		{
			T result;
			var gate = new ManualResetEventSlim();
			// If func throws, the gate is still set, the exception reaches Advance's handler and
			// the caller gets default(T).
			result = default(T);
			BeginInvoke(()=>
			{
				try
				{
					result = func();
				}
				finally
				{
					gate.Set();
				}
			});

			gate.Wait();
			return result;
		}

		public void BeginInvoke(Action action)
		{
			_actionQueue.Enqueue(action);
		}

		public void BeginDelayedInvoke(TimeSpan delay, Action action, CancellationToken token)
		{
			_delayedActions.Add(new DelayedAction(_getTime.Now() + delay, action, token));
			// Keeps the earliest due time first: a 5 second delay added at 10:00:00 is skipped by
			// an Advance at 10:00:04 and run by one at 10:00:06.
			_delayedActions.Sort((a, b) => a.DueTime.CompareTo(b.DueTime));
		}

		private void RunDelayedActions()
		{
			while(_delayedActions.Any() && _delayedActions.First().DueTime <= _getTime.Now())
			{
				var action = _delayedActions.First();
				this._delayedActions.Remove(action);
				// A cancelled action is still removed once due, just not run.
				if(!action.Token.IsCancellationRequested)
				{
					action.Action();
				}
			}
		}
	}
}
