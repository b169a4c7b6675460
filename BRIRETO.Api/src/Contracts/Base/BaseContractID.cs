/*
 * Wraps an integer as a base contract identifier through the shared ID base; Create just calls the
 * constructor.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Contracts.Base
{
    /// <summary>
    /// Describes Base contract ID
    /// </summary>
    public sealed class BaseContractID : ID<BaseContractID>
    {
        public BaseContractID(int id) : base(id)
        {
        }

        public static BaseContractID Create(int id)
        {
            return new BaseContractID(id);
        }
    }
}
