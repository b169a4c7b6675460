/*
 * Enums for when traced orders are shown and, as combinable flags, which order boxes appear.
 */
namespace BRIRETO.Clients.Charts.TradeMode {
	using System.ComponentModel;
	using BRIRETO.WinForms.Classes;

	[TypeConverter(typeof(LocalizedEnumConverter))]
	public enum ShowTracedOrdersMode {
		None,
		TradingMode,
		Always
	}

	[System.Flags]
	public enum TracedOrderBox {
		None = 0x0,
		Qty = 0x1,
		Price = 0x2,
		Cancel = 0x3,
		Edit = 0x4,
	}
}
