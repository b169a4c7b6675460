/*
 * Keeps a list of log messages that can mirror another such list or follow a chart log storage,
 * and shifts message timestamps to a chosen hour offset. The TimeZone class supplies named offsets
 * taken from TimeZoneConverter's standard values. Load subscribes to the other list's changes and
 * copies its contents, Assign subscribes to the storage's additions, and Unhook removes both
 * subscriptions. A _timeZone of int.MaxValue means no offset was chosen, so the whole hours of
 * Time.GetUtcOffset() are used instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Converters;
using BRIRETO.Clients.Charts.Custom.Logs.Storage;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.ListEventActions;

namespace BRIRETO.Clients.Charts.Custom.Logs {
	public class TimeZone {
		public string Name {
			get;
		}

		public int Offset {
			get;
		}


		public TimeZone(string name, int offset) {
			Name = name;
			Offset = offset;
		}

		public static IEnumerable<TimeZone> GetTimeZones() {
			TimeZoneConverter tzc = new TimeZoneConverter();

			// Each standard value is cast to int for the offset and converted to its display text
			// for the name.
			return tzc.GetStandardValues().Cast<object>()
				.Select(value => new TimeZone((string)tzc.ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, value, typeof(string)), (int)value));
		}

		/// <summary>
		/// Returns the name, so controls that display items through ToString show it.
		/// </summary>
		public override string ToString() {
			return Name;
		}
	}

	public class LogMessageExtList : ExtList<LogMessage> {
		private LogMessageExtList _another;
		/// <summary>
		/// int.MaxValue is the "no zone chosen" marker that GetTimeZoneOffset replaces.
		/// </summary>
		private int _timeZone = int.MaxValue;
		private IChartLogStorage _chartLogStorage;
		public int TimeZone {
			get => _timeZone;
			set {
				if (_timeZone != value) {
					// UpdateTimeZone runs before the field is assigned so that it still reads the
					// old zone; swapping the two lines would make the shift zero.
					UpdateTimeZone(value);

					_timeZone = value;
				}
			}
		}

		public void Load(LogMessageExtList another) {
			Load(another, true);
		}

		/// <summary>
		/// With assign false the other list is copied once and not tracked afterwards.
		/// </summary>
		public void Load(LogMessageExtList another, bool assign) {
			if (_another != null) {
				Clear();
				Unhook();
			}

			if (assign) {
				_another = another;
				another.ListChanged += Instance_ListChanged;
			}

			SimpleLoad(another);
		}

		internal void Assign(IChartLogStorage chartLogStorage) {
			if (_another != null || _chartLogStorage != null) {
				Clear();
				Unhook();
			}

			_chartLogStorage = chartLogStorage;
			// Only messages added after this call arrive; they pass through Add, so they are
			// shifted.
			chartLogStorage.LogMessageAdded += ChartLogStorage_LogMessageAdded ;
		}

		private void ChartLogStorage_LogMessageAdded(LogMessage item)
		{
			if (IndexOf(item) == -1)
			{
				Add(item);
			}
		}

		internal void SimpleLoad(IEnumerable<LogMessage> list) {
			base.Load(list);
		}

		private void Unhook() {
			if (_another != null) {
				_another.ListChanged -= Instance_ListChanged;
				_another = null;
			}
			if (_chartLogStorage != null) {
				_chartLogStorage.LogMessageAdded -= ChartLogStorage_LogMessageAdded;
				_chartLogStorage = null;
			}
		}

		public override void Dispose() {
			Unhook();
			base.Dispose();
		}

		private void Instance_ListChanged(BaseExtList<LogMessage> sender, ListEventArgs<LogMessage> args) {
			switch (args.ActionType) {
				case ListActionType.Add: {
						// base.Add skips this class's Add override, so mirrored items are not
						// shifted, and items already present are skipped.
						if (IndexOf(args.Item) == -1) {
							base.Add(args.Item);
						}
						break;
					}
				case ListActionType.Change: {
						if (IndexOf(args.Item) > -1) {
							Changed(args.Item);
						}
						break;
					}
				default:
					Reload();
					break;
			}
		}

		public override void Add(LogMessage item) {
			if (item is object && TimeZone != int.MaxValue)
				item = item.At(item.Timestamp.AddHours(GetTimeZoneOffset(TimeZone) - Time.GetUtcOffset(item.Timestamp).Hours));
			base.Add(item);
		}

		private void UpdateTimeZone(int tz) {
			// Old zone 2 and new zone 5 give +3 hours on every message, followed by one
			// list-changed notification.
			int offset = GetTimeZoneOffset(tz) - GetTimeZoneOffset(TimeZone);
			this.ForEach((LogMessage message) => message.Timestamp = message.Timestamp.AddHours(offset));
			base.RaiseListChanged();
		}

		private int GetTimeZoneOffset(int tz) {
			return tz == int.MaxValue ? Time.GetUtcOffset().Hours : tz;
		}
	}
}
