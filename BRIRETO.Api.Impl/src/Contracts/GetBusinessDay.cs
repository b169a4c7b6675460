/*
 * Maps a timestamp to its business date. Strictly after closing time plus shift it rolls to the
 * next day, and a Sunday result moves to Monday.
 */
namespace BRIRETO.Api.Impl.Contracts {
	using System;
	internal static class GetBusinessDay {
		public static DateTime Get(DateTime timestamp, TimeSpan closingTime, TimeSpan closingShift) {
			var businessDate = timestamp.Date + TimeSpan.FromDays(timestamp > timestamp.Date + closingTime + closingShift ? 1 : 0);
			if (businessDate.DayOfWeek == DayOfWeek.Sunday) {
				return businessDate.AddDays(1);
			}
			return businessDate;
		}
	}
}
