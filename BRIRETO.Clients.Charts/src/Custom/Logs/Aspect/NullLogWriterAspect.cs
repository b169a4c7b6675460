/*
 * NullLogWriterAspect throws away every write and clear and only reports the time from the
 * delegate it was given.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.Logs.Aspect
{
	internal class NullLogWriterAspect : ILogWriterAspect
	{
		public delegate DateTime GetCurrentTime();

		private readonly GetCurrentTime _getCurrentTime;

		public NullLogWriterAspect(GetCurrentTime getCurrentTime)
		{
			// No null check is made here, so a null delegate only fails when CurrentTime is read.
			_getCurrentTime = getCurrentTime;
		}

		public DateTime CurrentTime => _getCurrentTime();

		public virtual void WriteLog(LogMessage message)
		{
		}

		public virtual void ClearLog()
		{
		}
	}
}
