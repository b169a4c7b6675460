/*
 * A typed request ID that wraps an int through the ID base class; Create does the same as calling
 * the constructor.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Contracts.Load.Request
{
    public sealed class ContractLoadRequestID : ID<ContractLoadRequestID>
    {
        public ContractLoadRequestID(int id) : base(id)
        {
        }

        public static ContractLoadRequestID Create(int id)
        {
            return new ContractLoadRequestID(id);
        }
    }
}
