/*
 * Two-valued switch used as the continuity argument of bar duration factories.
 */
namespace BRIRETO.Api.Subscriptions
{
    public enum Continuity
    {
        OneTime,
        Continuous
    }
}
