/*
 * Tells whether a reference belongs to an indicator (0) or to a function (1).
 */
namespace BRIRETO.Clients.Charts.Custom.Ref;

enum Context
{
	Indicator = 0,
	Function
}
