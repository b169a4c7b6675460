/*
 * Stores and clears log messages, and exposes an event carrying an added message.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.Logs.Storage;

interface IChartLogStorage
{
	void Add(LogMessage item);

	void Clear();

	event Action<LogMessage> LogMessageAdded;
}
