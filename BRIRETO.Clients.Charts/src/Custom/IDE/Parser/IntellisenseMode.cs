/*
 * Names the modes for Intellisense: all members, after a period, or a help hint.
 */
namespace BRIRETO.Clients.Charts.Custom.IDE.Parser;

enum IntellisenseMode
{
	All,
	AfterPeriod,
	HelpHint
}
