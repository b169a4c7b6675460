/*
 * Four places to draw the histogram; Left is 0 and so is the default.
 */
namespace BRIRETO.Clients.WinForms.Controls
{
	public enum HistogramPosition
	{
		Left,
		LeftCenter,
		RightCenter,
		Right
	}
}
