/*
 * Fixed column indexes for the ladder, from 0 to 6, with None as 6.
 */
namespace BRIRETO.Clients.WinForms.Controls
{
	public enum DOMColumn
	{
		BuyOrder = 0,
		Bid = 1,
		Center = 2,
		Ask = 3,
		SellOrder = 4,
		Histogram = 5,
		None = 6,
	}
}
