/*
 * Highlight styles; None is last, so the default value is Outlining.
 */
namespace BRIRETO.Clients.WinForms.Classes
{
	public enum HighlightMethod
	{
		Outlining,
		Cell,
		None
	}
}
