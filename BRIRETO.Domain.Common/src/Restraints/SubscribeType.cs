/*
 * Actions a subscription request can ask for; None is the default value.
 */
namespace BRIRETO.Domain.Common.Restraints
{
    public enum SubscribeType
    {
        None,
        Subscribe,
        Unsubscribe,
        Reset,
        Load,
        GetInfo
    }
}
