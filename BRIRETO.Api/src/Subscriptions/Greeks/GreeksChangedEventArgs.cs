/*
 * Event payload carrying only the contract whose Greeks changed, set at construction; it holds no
 * Greek values itself.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Utils;


namespace BRIRETO.Api.Subscriptions.Greeks
{
    /// <summary>
    /// Holds Greek options changed information.
    /// </summary>
    public sealed class GreeksChangedEventArgs : GFApiEventArgs
    {
        public GreeksChangedEventArgs(IContract contract)
        {
            Contract = contract;
        }

     
        public IContract Contract { get; }
    }
}
