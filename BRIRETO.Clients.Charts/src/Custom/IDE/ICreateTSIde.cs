/*
 * Creates an IDE instance set up either for indicators or for strategies.
 */
namespace BRIRETO.Clients.Charts.Custom.IDE;

internal interface ICreateTSIde
{
	TSIde CreateIndicatorIde();
	TSIde CreateStrategyIde();
}
