/*
 * Kinds of response content; Unknown is first, so it is the default value.
 */
namespace BRIRETO.Clients.WinForms.Classes.Autochartist
{
	public enum ResponseContentType
	{
		Unknown,
		TradeIdeasResult,
		ChartPatternResult,
		PowerstatsResult
	}
}
