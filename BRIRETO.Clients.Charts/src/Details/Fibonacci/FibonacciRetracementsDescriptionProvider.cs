/*
 * Supplies the FibonacciRetracements type to FibonacciDescriptionProviderBase, the provider named
 * in that class's TypeDescriptionProvider attribute.
 */
namespace BRIRETO.Clients.Charts.Details.Fibonacci
{
    class FibonacciRetracementsDescriptionProvider : FibonacciDescriptionProviderBase
    {
        public FibonacciRetracementsDescriptionProvider() : base(typeof(FibonacciRetracements))
        {
        }
    }
}
