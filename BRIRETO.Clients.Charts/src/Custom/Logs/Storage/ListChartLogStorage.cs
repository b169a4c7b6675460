using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Clients.Charts.Custom.Logs.Storage
{
	/// <summary>
	/// ListChartLogStorage keeps log messages in an IList it wraps and raises LogMessageAdded after
	/// each add.
	/// </summary>
	internal class ListChartLogStorage : IChartLogStorage
	{
		private readonly IList<LogMessage> _source;

		public event Action<LogMessage> LogMessageAdded;

		public ListChartLogStorage() : this(new List<LogMessage>())
		{
		}

		public ListChartLogStorage(IList<LogMessage> source)
		{
			// A list passed in is held by reference, so any change made by the caller shows up
			// here.
			_source = source;
		}

		/// <summary>
		/// ToList builds a new list on every read, so callers get a snapshot.
		/// </summary>
		public IReadOnlyList<LogMessage> Logs => _source.ToList();

		public void Add(LogMessage item)
		{
			_source.Add(item);

			LogMessageAdded?.Invoke(item);
		}

		public void Clear()
		{
			_source.Clear();
		}
	}
}
