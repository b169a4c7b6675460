namespace BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators {
	using System.ComponentModel;
	using BRIRETO.WinForms.Classes;

	/// <summary>
	/// Defines the way moving average is calculated.
	/// </summary>
	[TypeConverter(typeof(LocalizedEnumConverter))]
	public enum SummatorType {
		/// <summary>
		/// Simple moving average.
		/// </summary>
		Simple,

		/// <summary>
		/// Exponential moving average.
		/// </summary>
		Exponential,

		/// <summary>
		/// Smoothed moving average.
		/// </summary>
		Smoothed,
	}
}
