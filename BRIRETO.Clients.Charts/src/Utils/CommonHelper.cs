namespace BRIRETO.Clients.Charts.Utils {
	using System;
	using System.ComponentModel;
	using System.Linq;
	using System.Runtime.CompilerServices;

	using BRIRETO.Api.Values;
	using BRIRETO.Common;
	using BRIRETO.WinForms;
	using BRIRETO.WinForms.Classes;

	[TypeConverter(typeof(LocalizedEnumConverter))]
	internal enum CValues {Auto, UTC, Local, On, Off}

	/// <summary>
	/// Specifies the way of how the cached data are updated.
	/// </summary>
	public enum DataChangedMode {
		/// <summary>
		/// None.
		/// </summary>
		None,

		/// <summary>
		/// During trial mode, trail data are added to the last bar.
		/// </summary>
		AddTrail,

		/// <summary>
		/// Used for mult-rate data. New bars are received during replay. Timestamps are not known in advance. Data must be inserted in the middle of data list. Old data are shifted.
		/// </summary>
		Insert,

		/// <summary>
		///  The cached data are just updated, the rest of data are kept untouched.
		/// </summary>
		UpdateLast,
	}

	/// <summary>
	/// Defines a function used for <see cref="BRIRETO.Clients.Charts.TimeSeries.Indicators.VolumeWithSensitivity"/> indicator, which defines how the sensitivity is displayed.
	/// </summary>
	public enum SensitivityFunc {
		/// <summary>
		/// The sensitivity is defined by a linear function.
		/// </summary>
		Linear,

		/// <summary>
		/// The sensitivity is defined by a jump function.
		/// </summary>
		Jump
	}

	/// <summary>
	/// Defines a direction of <see cref="BRIRETO.Clients.Charts.TimeSeries.Indicators.VolumeWithSensitivity"/> indicator, which an additional graph is displayed at.
	/// </summary>
	public enum SensitivityEnd {
		/// <summary>
		/// A peak value is displayed at the first volume.
		/// </summary>
		PeakAtThis,

		/// <summary>
		/// A peak value is displayed at the last volume.
		/// </summary>
		PeakAtEnd
	}

	/// <summary>
	/// Status of loading <see cref="BarList"/>.
	/// </summary>
	public enum LoadingStatus
    {
		/// <summary>
		/// The symbol data request has been sent to the data provider
		/// </summary>
        Requested,

		/// <summary>
		/// The loading of symbol data is in progress
		/// </summary>
		Loading,

		/// <summary>
		/// The loading of symbol data has been finished (loaded or error)
		/// </summary>
		Finished,
    }

	/// <summary>
	/// Method of <see cref="IChartControl.LoadingChanged"/> delegate.
	/// </summary>
	/// <param name="symbol">Symbol ID in any supported format.</param>
	/// <param name="timeframe">Timeframe.</param>
	/// <param name="loadingStatus">Status of loading <see cref="BarList"/>.</param>
	public delegate void LoadingEvent(string symbol, Timeframe timeframe, LoadingStatus loadingStatus);

	/// <summary>
	/// Provides copying of the state from another instance.
	/// </summary>
	public interface IAssignable<T> {
		void Assign(T other);
	}

	#region IChartControl Interfaces
	public interface IDataConsumer {
		event EventHandler TimeframeChanged;
		event EventHandler HistogramUsingChanged;
		int ConsumerID { get; }

		Timeframe CurrentTimeframe { get; }
		bool HistogramUsing { get; }

		void HistoryChanged(BarList newBars, DataChangedMode mode, ref bool isProcessed);
	}
	#endregion
}
