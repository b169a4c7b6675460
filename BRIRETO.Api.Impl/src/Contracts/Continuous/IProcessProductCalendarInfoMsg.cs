/*
 * Handles a ProductCalendarInfoMsg, returning Unit so the call can be used as an expression.
 */
using LanguageExt;
using BRIRETO.Api.Msgs.Order.Received.Contracts;

namespace BRIRETO.Api.Impl.Contracts.Continuous
{
    internal interface IProcessProductCalendarInfoMsg
    {
        Unit Process(ProductCalendarInfoMsg calendarInfoMsg);
    }
}
