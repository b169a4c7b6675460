/*
 * LogWriterAspect writes to and clears log storage synchronously on the caller's thread. Its clock
 * can be injected, which lets timestamps be made predictable instead of coming from DateTime.Now.
 */
using BRIRETO.Clients.Charts.Custom.Logs.Storage;
using System;

namespace BRIRETO.Clients.Charts.Custom.Logs.Aspect
{
	internal class LogWriterAspect : ILogWriterAspect
	{
		private readonly IChartLogStorage _storage;
		private readonly Func<DateTime> _getCurrentTime;

		#region Constructors

		/// <summary>
		/// The default clock reads the local time on every call and is never cached.
		/// </summary>
		public LogWriterAspect(IChartLogStorage storage) : this(storage, () => DateTime.Now)
		{
		}

		public LogWriterAspect(IChartLogStorage storage, Func<DateTime> getCurrentTime)
		{
			// Both arguments are checked up front, so CurrentTime and the storage calls can never
			// hit a null later.
			if (storage == null)
				throw new ArgumentNullException(nameof(storage));

			if (getCurrentTime == null)
				throw new ArgumentNullException(nameof(getCurrentTime));

			_storage = storage;
			_getCurrentTime = getCurrentTime;
		}

		#endregion Constructors

		public DateTime CurrentTime => _getCurrentTime();

		public void WriteLog(LogMessage message)
		{
			_storage.Add(message);
		}

		public void ClearLog()
		{
			_storage.Clear();
		}
	}
}
