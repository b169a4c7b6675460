using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Contracts
{
    /// <summary>
    /// Describes a contracts changed event arguments.
    /// </summary>
    public sealed class ContractsChangedEventArgs : GFApiEventArgs
    {
        public ContractsChangedEventArgs(Base.IBaseContract baseContract)
        {
            BaseContract = baseContract;
        }

        /// <summary>
        /// Returns the base contract, which contains all contracts changed
        /// </summary>
        public Base.IBaseContract BaseContract { get; }
    }
}
