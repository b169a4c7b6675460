/*
 * Event data naming the base contract whose product calendar was updated; the contract reference
 * is stored as given, with no null check.
 */
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Contracts.Continuous
{
    public sealed class ProductCalendarUpdatedEventArgs : GFApiEventArgs
    {
        public ProductCalendarUpdatedEventArgs(IBaseContract baseContract)
        {
            BaseContract = baseContract;
        }

        public IBaseContract BaseContract { get; }
    }
}
