/*
 * Requests the product calendar for one base contract, given its BaseContractID, and returns
 * nothing.
 */
using BRIRETO.Api.Contracts.Base;

namespace BRIRETO.Api.Impl.Contracts
{
    internal interface IRequestProductCalendar
    {
        void Request(BaseContractID baseContractID);
    }
}
