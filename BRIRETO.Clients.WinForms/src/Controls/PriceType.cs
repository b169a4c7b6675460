/*
 * Units a price offset can be given in: ticks, points, currency or percent.
 */
namespace BRIRETO.Clients.WinForms.Controls
{
	public enum PriceType
	{
		Ticks,
		Points,
		Currency,
		Percents
	}
}
