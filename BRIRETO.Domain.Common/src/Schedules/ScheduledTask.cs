/*
 * A task that runs daily at a set time of day. Next is today's local midnight plus ExecutionTime,
 * moved one day later when it is not after Last. Execute runs the action and advances Last only
 * when the action returns true, so a declined or failed task stays ready. CompareTo orders tasks
 * by Next.
 */
using System;
using BRIRETO.Domain.Common.Logging;

namespace BRIRETO.Domain.Common.Schedules
{
	public class ScheduledTask : IComparable<ScheduledTask>
	{
		/// <summary>
		/// IsValid requires the milliseconds until Next to stay below this bound.
		/// </summary>
		private const long MAX_VALUE = 4294967294; // MS_WAIT is more then max unit32, MaxValue - not supported..

		public readonly string Name;
		public readonly TimeSpan ExecutionTime;

		private readonly Func<bool> _action;

		/// <summary>
		/// Set at construction: built at 10:00 with ExecutionTime 09:00, the task's Next is
		/// tomorrow at 09:00; with 11:00, it is today at 11:00.
		/// </summary>
		public DateTimeOffset Last = DateTimeOffset.Now;

		public ScheduledTask(string name, TimeSpan executionTime, Func<bool> action)
		{
			Name = name;
			ExecutionTime = executionTime;
			_action = action;
		}

		public virtual DateTimeOffset Next
		{
			get
			{
				var next = new DateTimeOffset(DateTime.Now.Date).Add(ExecutionTime);
				if (next <= Last)
				{
					next = next.AddDays(1);
				}

				return next;
			}
		}

		public bool IsReady
		{
			get { return DateTimeOffset.Now >= Next; }
		}

		public bool IsValid
		{
		    get { return Next != DateTimeOffset.MaxValue && (long) (Next - DateTimeOffset.Now).TotalMilliseconds < MAX_VALUE; }
		}

		public void Execute()
		{
			Log.WriteLine(Severity.Inf, "Scheduled task: {0}", Name);

			try
			{
				var result = _action.Invoke();

				if (result)
				{
					// Updating Last pushes Next to the following day, so IsReady turns false.
					Last = DateTime.Now;
					Log.WriteLine(Severity.Inf, "Scheduled task {0} executed. Next execution is {1}", Name, Next);
				}
				else
				{
					Log.WriteLine(Severity.Inf, "Scheduled task declined: {0}", Name);
				}
			}
			catch (Exception e)
			{
				// Exceptions are logged and swallowed; Last is unchanged, so the task stays ready.
				Log.WriteLine(Severity.Inf, "Scheduled task {0} failed: {1}", Name, e);
			}
		}

		public override string ToString()
		{
			return string.Format("{0} at {1}", Name, Next);
		}

		public int CompareTo(ScheduledTask other)
		{
			// Throws NullReferenceException when other is null.
			return Next.CompareTo(other.Next);
		}
	}
}
