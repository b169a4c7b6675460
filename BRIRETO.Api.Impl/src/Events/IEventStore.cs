/*
 * Has a single member, SetState, which takes the ITalriTia client.
 */
namespace BRIRETO.Api.Impl.Events
{
    internal interface IEventStore
    {
        void SetState(ITalriTia client);
    }
}
