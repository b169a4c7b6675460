/*
 * Initialization hook that receives the ITalriTia client.
 */
namespace BRIRETO.Api.Impl
{
    internal interface IInitTalriTia
    {
        void Init(ITalriTia client);
    }
}
