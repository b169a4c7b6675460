/*
 * Event delegate receiving the ITalriTia client and arguments derived from GFApiEventArgs.
 */
namespace BRIRETO.Api.Utils
{
    public delegate void GFApiEventHandler<in TEventArgs>(ITalriTia client, TEventArgs e) where TEventArgs : GFApiEventArgs;
}
