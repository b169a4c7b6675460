/*
 * EventType lists the kinds of events that alerts can be raised for, and PresentationLevel lists
 * the ways an alert can be shown to the user. Both enums are used as plain values.
 */
using BRIRETO.WinForms.Classes;
using System.ComponentModel;

namespace BRIRETO.Clients.WinForms.Classes.Alerts
{
	/// <summary>
	/// Display text for each member is produced by LocalizedEnumConverter. The members have no
	/// explicit values, so their numbers follow declaration order, and inserting a member shifts
	/// the number of every member after it.
	/// </summary>
	[TypeConverter(typeof(LocalizedEnumConverter))]
	public enum EventType
	{
		Undefined,

		None,

		OrderAccepted,
	    OrderRejected,
	    OrderCancelled,
		OrderNotFilled,
	    OrderFilled,
	    OrderCompleted,

	    OrderModified,
	    OrderIssued,

	    OrderTimeout,

	    FillReceived,

	    DeskConnected,
	    DeskDisconnected,

	    DeskMessage,

	    ModifyFailed,
	    CancelFailed,

	    FilterBased,

	    OrderExceedQty,
	    OrderOverfilled,

		PositionError,
		PositionExceedLimit,

	    CommandTimeout,

	    ServerError,
	    ClientAlert,

		InvalidPrice,
		PriceLag,

		ExtraActivity,

		ServerOverloaded,

		AutoLiquidationWarning,
		LiquidationOnlyMode,
		AutoLiquidationExecution,

		BadFillPrice,

		OrderActivated,

		PriceAlert,

		RiskViolation,

		LogEntry
	}

	public enum PresentationLevel
	{
		/// <summary>
		/// XML stores this member as Sound and PopupMessage as AlertBox. Renaming either member
		/// keeps serialized settings readable, but changing a Name breaks them.
		/// </summary>
		[System.Xml.Serialization.XmlEnum(Name = "Sound")]
		SoundOnly,
		EventList,
		[System.Xml.Serialization.XmlEnum(Name = "AlertBox")]
		PopupMessage,
		StandaloneAlertBox,
		NoPresentation
	}
}
