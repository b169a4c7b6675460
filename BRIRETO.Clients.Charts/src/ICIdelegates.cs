/*
 * Declares chart-wide callback delegates and enums for paint stages and time-series change
 * notifications, shared across the Charts namespace.
 */
using BRIRETO.Clients.Charts.Alerts;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.TimeSeries;
using LanguageExt;

namespace BRIRETO.Clients.Charts
{
	public enum PaintStage
	{
		PreGrid,
		PostGrid,
		PostBuffer,
		PreQuick,
		PostQuick
	}

	public delegate void CustomPaintEvent(object sender, CustomPaintArgs e);
    /// <summary>
    /// min and max are passed by ref, so a handler adjusts them in place.
    /// </summary>
    public delegate void CustomMinMaxEvent(Area Area, AxisType AxisType, ref double min, ref double max);
    public delegate void TimeSeriesChangedDelegate(Controls.Chart.ChartControl chart, TimeSeriesBase series, TimeSeriesChangeType changeType);

	public enum TimeSeriesChangeType
	{
		Added, Removed, Changed
	}
}
