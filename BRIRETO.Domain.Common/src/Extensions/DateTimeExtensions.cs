/*
 * Calendar helpers that move a date by a count of weekdays, and check whether adding or
 * subtracting a TimeSpan stays inside the DateTime range.
 */
using System;
using BRIRETO.Domain.Common.Structures;

namespace BRIRETO.Domain.Common.Extensions
{
	public static class DateTimeExtensions
	{
		public static DateTime AddBusinessDay(this DateTime date, int days)
		{
			if (days == 0) return date;

			int sign = Math.Sign(days);

			var result = date;
			int remaining = Math.Abs(days);
			// Saturdays and Sundays are stepped over without counting, so Friday plus 1 gives
			// Monday and Monday minus 1 gives Friday.
			while (remaining > 0)
			{
				result = result.AddDays(sign);
				if (result.DayOfWeek != DayOfWeek.Sunday && result.DayOfWeek != DayOfWeek.Saturday)
				{
					remaining--;
				}
			}

			return result;
		}

		public static bool CanAddTimeSpan(this DateTime dateTime, TimeSpan timeSpan)
		{
			try
			{
				// Summing the ticks and comparing them to the bounds avoids the exception
				// DateTime.Add would throw out of range.
				var ticks = dateTime.Ticks + timeSpan.Ticks;
				return ticks <= DateTime.MaxValue.Ticks && ticks >= DateTime.MinValue.Ticks;
			}
			catch
			{
				return false;
			}
		}

		public static bool CanSubtractTimeSpan(this DateTime dateTime, TimeSpan timeSpan) => CanAddTimeSpan(dateTime, -timeSpan);
	}
}
