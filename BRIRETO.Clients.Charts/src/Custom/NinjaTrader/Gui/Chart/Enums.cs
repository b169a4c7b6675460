namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Chart
{
	public enum AutoScaleDateRangeType
	{
		/// <summary>
		/// Automatically scale based on the displayed chart dates
		/// </summary>
		ScreenDateRange,
		/// <summary>
		/// Automatically scale based on each data series respective date range
		/// </summary>
		EntireDateRangeSeriesOnly,
	}
	
	/// <summary>
	/// Defines a type of chart autoscale padding.
	/// </summary>
	public enum AutoScaleMarginType{Percent,Price}

	/// <summary>
	/// Defines a type of pitchfork calculation.
	/// </summary>
	public enum CalculationMethod{StandardPitchfork,Schiff,ModifiedSchiff}

	/// <summary>
	/// Denotes an call to OnChartObjectChanged.
	/// </summary>
	public enum ChangedAction{Added, Moved, Removed}

	/// <summary>
	/// Defines a type of Chart Cursor.
	/// </summary>
	public enum ChartCursor{CrossHair,GlobalCrossHair,Order,Pointer}

	/// <summary>
	/// Tells the related ExecutionDrawImplementor what type of plot style to use.
	/// </summary>
	public enum ChartExecutionStyle{DoNotPlot,MarkersOnly,TextAndMarker}

	/// <summary>
	/// Defines a type of Chart Style.
	/// </summary>
	public enum ChartStyleType{Box, CandleStick, HiLoBars, LineOnClose, OHLC, PointAndFigure, KagiLine,
							   Final0, Final1, Final2, Final3, Final4,
							   Custom0, Custom1, Custom2, Custom3, Custom4, Custom5, Custom6, Custom7, Custom8, Custom9,
							   OpenClose
	}

	/// <summary>
	/// Defines different draw types that can be used with DrawObjects.
	/// </summary>
	public enum DrawType
	{
		AndrewsPitchfork, 
		Arc,
		ArrowDown,
		ArrowLine,
		ArrowUp,
		Diamond, 
		Dot, 
		Ellipse,
		ExtendedLine,
		FibonacciCircle,
		FibonacciExtensions,
		FibonacciRetracements,
		FibonacciTimeExtensions,
		GannFan,
		HorizontalLine,
		Line,
		Normal, 
		Ray,
		Rectangle, 
		Region,
		RegressionChannel,
		Ruler,
		Square, 
		Text,
		TextFixed,
		TrendChannel,
		Triangle,
		TriangleDown,
		TriangleUp, 
		VerticalLine,	
	}

	/// <summary>
	/// Defines direction has to do with how the fan lines are added.
	/// </summary>
	public enum GannFanDirection
	{
		UpLeft,
		UpRight,
		DownLeft,
		DownRight
	}

	/// <summary>
	/// A GlobalChartObjectChangedEventHandler definition
	/// </summary>
	public delegate void GlobalChartObjectChangedEventHandler(object sender, GlobalChartObjectChangedEventArgs e);

	public enum HorizontalGridlinesIntervalType
	{
		Ticks,
		Points
	}
}
