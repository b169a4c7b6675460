/*
 * Base for the Suggested wrappers, storing the wrapped policy they delegate to.
 */
namespace BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds
{
    internal abstract class SourcePolicyHolder<T>
    {
        protected readonly T Policy;

        protected SourcePolicyHolder(T policy) =>
            Policy = policy;
    }
}
