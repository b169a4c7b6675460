/*
 * Defines the columns of a table of timeframe items: a time column whose date format follows the
 * chart's current timeframe, and indicator columns. Each indicator column reads one slot of an
 * item's indicator values and formats it with the matching entry in the shared format list.
 * Transform keeps indicator titles unique within the view by padding them with spaces.
 */
using System;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Dialogs
{
	internal class TimeframeView : ExtView<TimeframeItem>
	{
		public TimeframeView() : base(ThisColumn, new DateTimeColumn("Time", tfi => tfi.Time))
		{
		}

		protected override IColumn<TimeframeItem> Transform(IColumn<TimeframeItem> col)
		{
			var column = col as IndicatorColumn;
			if (column != null)
			{
				// Each pass appends one space and keeps the same item list and index, so a second
				// "MA" becomes "MA " and a third becomes "MA  ".
				while (this[col.Title] != null)
					col = new IndicatorColumn(col.Title + " ", column._TimeframeItems, column.Index);
			}
			return col;
		}

		public class DateTimeColumn : Column<DateTime>
		{
			public DateTimeColumn(string title, Field<TimeframeItem, DateTime>.ReadCallback readCallback) : base(title, DefaultStyle, readCallback)
			{
			}

			public override string GetString(TimeframeItem item)
			{
				string formatString = "yyyy/MM/dd";
				Timeframe timeframe = item.List.Chart.State.Timeframe;
				// Volume-based bars and tick, second or momentum units need seconds. Seconds also
				// force the minutes part, so ":ss" never appears without " HH:mm".
				bool useSeconds = timeframe.IsVolumeBased || UseSeconds(timeframe);
				if (UseMinutes(timeframe) || useSeconds)
				{
					formatString += " HH:mm";
					if (useSeconds)
						formatString += ":ss";
				}
				return base.Get(item).ToString(formatString);
			}
		}
		public class IndicatorColumn : Column<double>
		{
			public readonly int Index;
			public readonly TimeframeItems _TimeframeItems;
			/// <summary>
			/// Looked up by Index on each access, so it follows the current entry in the Formats
			/// list.
			/// </summary>
			public FormatDelegate Formatter => _TimeframeItems.Formats[Index];


			public IndicatorColumn(string title, TimeframeItems timeframeItems, int Index) : base(title, DefaultStyle, item => item.Indicators[Index])
			{
				_TimeframeItems = timeframeItems;
				this.Index = Index;
			}
			public override string GetString(TimeframeItem item)
			{
				var val = base.Get(item);
				// A NaN indicator value shows as an empty cell and is never passed to the
				// formatter.
				if (double.IsNaN(val))
					return string.Empty;
				return Formatter(val);
			}
		}

		private static bool UseMinutes(Timeframe timeframe)
		{
			var useMinutes = timeframe.IsTimeBased || timeframe.SubTimeframe != null && timeframe.SubTimeframe.Value.IsTimeBased;
			// For line break bars with a sub timeframe, the sub timeframe's unit decides. Weekly
			// and monthly bars stay date-only even when they are time-based.
			var timeframeUnit = timeframe.Unit == BarUnit.NLineBreakBar && timeframe.SubTimeframe != null ? timeframe.SubTimeframe.Value.Unit : timeframe.Unit;
			return useMinutes && timeframeUnit != BarUnit.WeeklyBar && timeframeUnit != BarUnit.MonthlyBar;
		}

		private static bool UseSeconds(Timeframe timeframe)
		{
			var timeframeUnit = timeframe.Unit == BarUnit.NLineBreakBar && timeframe.SubTimeframe != null ? timeframe.SubTimeframe.Value.Unit : timeframe.Unit;
			return timeframeUnit == BarUnit.Ticks ||
				timeframeUnit == BarUnit.SecondBar ||
				timeframeUnit == BarUnit.Momentum;
		}
	}
}
