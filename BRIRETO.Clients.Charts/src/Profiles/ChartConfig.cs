/*
 * Chart-wide defaults held in one static Instance and persisted through storage. Once loading
 * finishes, AfterStorageLoad resets the Pool.
 */
using BRIRETO.Clients.Charts.Threading;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Storage;

namespace BRIRETO.Clients.Charts.Profiles
{
	[XmlSerializable]
	public class ChartConfig : IAfterStorageLoad
	{
		public static int MaxPointCount = 100000000;

		public static ChartConfig Instance { get; } = new ChartConfig();

		public const int UpdateFrequency = 40;
		public DefaultSeriesProperties DefaultSeriesProperties = new DefaultSeriesProperties();
		public SessionTimes SessionTimes = new SessionTimes();
		public string DefaultProfile = string.Empty;
		/// <summary>
		/// The default timeframe is five-minute bars.
		/// </summary>
		public Timeframe DefaultTimeframe = new Timeframe( global::BRIRETO.Clients.Charts.Utils.BarUnit.Minutes, 5 );
		public int AnnotationCounter = 1;
		public ChartExecutionMode ChartExecutionMode = ChartExecutionMode.Auto;
		public bool ShowTradeModeToolbar = true;
		public bool ExpressionColoring = false;
		public Alerts.Alert DefaultAlert;
		public bool LastNTScript;

		/// <summary>
		/// This IAfterStorageLoad hook runs the Pool reset after the stored settings have been
		/// applied.
		/// </summary>
		public void AfterStorageLoad()
		{
			Pool.Reset();
		}
	}
}
