/*
 * Left or right text alignment, whose display text goes through LocalizedEnumConverter.
 */
namespace BRIRETO.Clients.Charts.TradeMode
{
	using System.ComponentModel;
	using BRIRETO.WinForms.Classes;

	[TypeConverter(typeof(LocalizedEnumConverter))]
	public enum TextAlignment
	{
		Left,
		Right
	}
}
