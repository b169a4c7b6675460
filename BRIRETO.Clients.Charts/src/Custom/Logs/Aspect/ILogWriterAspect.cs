/*
 * Writes and clears log messages, and exposes a current time.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.Logs.Aspect;

interface ILogWriterAspect
{
	DateTime CurrentTime { get; }

	void WriteLog(LogMessage message);

	void ClearLog();
}
