/*
 * Supplies the FibonacciExtension type to FibonacciDescriptionProviderBase, the provider named in
 * that class's TypeDescriptionProvider attribute.
 */
namespace BRIRETO.Clients.Charts.Details.Fibonacci
{
    class FibonacciExtensionDescriptionProvider : FibonacciDescriptionProviderBase
    {
        public FibonacciExtensionDescriptionProvider() : base(typeof(FibonacciExtension))
        {
        }
    }
}
