using System;

namespace BRIRETO.Clients.Charts.Custom.Logs
{
	public class LogMessage : IComparable<LogMessage>
	{
		public readonly bool Error;
		public readonly object SenderObject;
		public readonly string Sender;
		public readonly Exception Exception;
		public DateTime Timestamp;
		public readonly BRIRETO.Clients.Charts.Panels.ChartPanel SourceChart;

		public LogMessage(Exception ex, object sender, BRIRETO.Clients.Charts.Panels.ChartPanel sourceChart) : this(ex.Message, sender, true, DateTime.Now, sourceChart)
		{
			Exception = ex;
		}

		/// <summary>
		/// Represents a log entry
		/// </summary>
		/// <param name="text">message body</param>
		/// <param name="senderObject">sender object</param>
		/// <param name="error">
		/// specifies whether the log entry must be considered as an error or not
		/// </param>
		/// <param name="timestamp">registration date-time</param>
		/// <param name="sourceChart">chart source</param>
		public LogMessage(string text, object senderObject, bool error, DateTime timestamp, BRIRETO.Clients.Charts.Panels.ChartPanel sourceChart)
		{
			Text       = text;
			Sender     = senderObject != null ? senderObject.ToString() : string.Empty;
			SenderObject    = senderObject;
			Error      = error;
			Timestamp  = timestamp;
			SourceChart = sourceChart;
		}

		#region Private fields

		private readonly int _id = ++_idCounter;
		private static Int32 _idCounter;

		#endregion private fields

		public string Text { get; internal set; }

		/// <summary>This entry as registered at another time: a list showing it in its time zone keeps the copy and leaves the entry to the storage and other lists.</summary>
		internal LogMessage At(DateTime timestamp)
		{
			var copy = (LogMessage)MemberwiseClone();
			copy.Timestamp = timestamp;
			return copy;
		}

		public override string ToString()
			=> string.Format("{0},{1},{2},{3}", Timestamp, Sender, SourceChart, Text);

		public int CompareTo(LogMessage other)
			=> _id.CompareTo(other._id);
	}
}
