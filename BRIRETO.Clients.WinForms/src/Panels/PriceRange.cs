/*
 * Holds a low and a high price as a mutable value type.
 */
namespace BRIRETO.Clients.WinForms.Panels
{
	public struct PriceRange
	{
		public double Low { get; set; }

		public double High { get; set; }
	}
}
