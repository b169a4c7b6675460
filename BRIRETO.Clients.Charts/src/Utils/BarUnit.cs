namespace BRIRETO.Clients.Charts.Utils {
	/// <summary>
	/// Defines possible units used to represent a step for a chart, for example: a second, a minute, an hour, a month, etc.
	/// </summary>
	public enum BarUnit {
		/// <summary>
		/// Tick based chart is displayed.
		/// </summary>
		Ticks,

		/// <summary>
		/// One minute chart is displayed.
		/// </summary>
		Minutes,

		/// <summary>
		/// One hour chart is displayed.
		/// </summary>
		Hours,

		/// <summary>
		/// One day chart is displayed.
		/// </summary>
		Days,

		/// <summary>
		/// No named timebased is used, costumed by Bandwidth value.
		/// </summary>
		Range,

		/// <summary>
		/// One second chart is displayed.
		/// </summary>
		SecondBar,

		/// <summary>
		/// One week chart is displayed.
		/// </summary>
		WeeklyBar,

		/// <summary>
		/// One month chart is displayed.
		/// </summary>
		MonthlyBar,

		/// <summary>
		/// Displayed momentum chart.
		/// </summary>
		Momentum,

		/// <summary>
		/// Displayed N-LB chart.
		/// </summary>
		NLineBreakBar
	}
}
