/*
 * Holds fixed values exposed to scripts, each marked ELSynonym: line styles, weekdays, string
 * constants and flags.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime;

public static class ConstEL
{
	/// <summary>
	/// These are const fields, so their values are copied into every assembly compiled against
	/// them, and a changed value needs those assemblies rebuilt.
	/// </summary>
	[ELSynonym]
	public const int Tool_Solid = 1;

	[ELSynonym]
	public const int Tool_Dashed = 2;

	[ELSynonym]
	public const int Tool_Dotted = 3;

	[ELSynonym]
	public const int Tool_Dashed2 = 4;

	[ELSynonym]
	public const int Tool_Dashed3 = 5;

	[ELSynonym]
	public const bool AtCommentaryBar = false;

	[ELSynonym]
	public const int BlockNumber = 0;

	[ELSynonym]
	public const bool CheckCommentary = false;

	[ELSynonym]
	public const bool CommentaryEnabled = false;

	[ELSynonym]
	public const double EasyLanguageVersion = 5.1;

	/// <summary>
	/// Weekday numbers follow System.DayOfWeek, Sunday = 0 through Saturday = 6, so casting between
	/// the two keeps the day.
	/// </summary>
	[ELSynonym]
	public const int Monday = 1;

	[ELSynonym]
	public const int Tuesday = 2;

	[ELSynonym]
	public const int Wednesday = 3;

	[ELSynonym]
	public const int Thursday = 4;

	[ELSynonym]
	public const int Friday = 5;

	[ELSynonym]
	public const int Saturday = 6;

	[ELSynonym]
	public const int Sunday = 0;

	/// <summary>
	/// This is a bare line feed, not the carriage-return pair that Environment.NewLine gives on
	/// Windows.
	/// </summary>
	[ELSynonym]
	public const string NewLine = "\n";

	[ELSynonym]
	public const int Product = 0;

	[ELSynonym]
	public const int ExecOffset = 0;

	[ELSynonym]
	public const int DailyLimit = 1;

	[ELSynonym]
	public const int MaxBarsForward = 0;

	[ELSynonym]
	public const string DoubleQuote = "\"";

	[ELSynonym]
	public const int cUnknown = 0;

	[ELSynonym]
	public const int cChart = 1;
}
