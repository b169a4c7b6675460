/*
 * Runs scheduled tasks from a single one-shot timer that is armed for the earliest next time of
 * any task. Start arms the timer, and the callback runs each ready task, drops invalid ones and
 * re-arms the timer while running. Add and ResetTimer re-arm it by stopping and starting under the
 * same lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BRIRETO.Collections.Lists;
using BRIRETO.Domain.Common.Logging;

namespace BRIRETO.Domain.Common.Schedules
{
	public class Scheduler
	{
		private readonly SafeList<ScheduledTask> _tasks = new SafeList<ScheduledTask>();
		private bool _running;
		private Timer _timer;
		private readonly object _sync = new object();

		public void Start()
		{
			lock (_sync)
			{
				_running = true;

				if (_tasks.Count == 0) return;

				var delay = Tasks.OrderBy(t => t.Next).First().Next - DateTimeOffset.Now;
				// An earliest time that has already passed is retried after 5 seconds, and a delay
				// under 1 ms becomes 1 ms.
				if (delay.TotalMilliseconds < 0)
					delay = TimeSpan.FromMilliseconds(5000);
				else if (delay.TotalMilliseconds < 1)
					delay = TimeSpan.FromMilliseconds(1);

				// A period of 0 makes the timer fire once, and the due time is capped at
				// 4294967294 ms, about 49.7 days, the largest value Timer accepts.
				_timer = new Timer(TimerCallback, this, Math.Min((long) delay.TotalMilliseconds, 4294967294), 0);
			}
		}

		public void Stop()
		{
			lock (_sync)
			{
				_running = false;
				if (_timer == null) return;

				_timer.Dispose();
				_timer = null;
			}
		}

		public void Add(ScheduledTask task)
		{
		    if (!task.IsValid) return;

		    _tasks.Add(task);

			if (_running) ResetTimer();
		}

        public void Clear()
        {
            this.Stop();
            _tasks.Clear();
        }

		public void Add(IEnumerable<ScheduledTask> tasks)
		{
			var valid = tasks.Where(task => task.IsValid).ToArray();

			if (!valid.Any()) return;

			_tasks.AddRange(valid);

			if (_running) ResetTimer();
		}

		public void ResetTimer()
		{
			lock (_sync)
			{
				Stop();
				Start();
			}
		}

		private void TimerCallback(object state)
		{
			Run();
			lock (_sync)
			{
				if (_running) ResetTimer();
			}
		}

		private void Run()
		{
			Tasks.ForEach(x =>
			{
				try
				{
					if (x.IsReady) x.Execute();
				}
				catch (Exception ex)
				{
					Logging.Log.WriteLine(Severity.Err, "Scheduled task exception: {0}", ex);
				}
			});

		    // Tasks that became invalid after running are dropped, so they no longer set the
		    // timer.
		    _tasks.RemoveIf(x => !x.IsValid);
		}

	    public IList<ScheduledTask> Tasks => _tasks.ToList();
	}
}
