/*
 * Replaces a base contract's product calendar from a calendar message, then lets the continuous
 * subscription machine react and raises a calendar-updated event. An unknown base contract ID is
 * only logged. Process returns LanguageExt Unit in both cases.
 */
using System.Linq;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Continuous;
using BRIRETO.Api.Impl.Contracts.Base;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Subscriptions.Continuous;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Order.Received.Contracts;
using BRIRETO.Domain.Common.Contracts;

namespace BRIRETO.Api.Impl.Contracts.Continuous
{
    internal class ProcessProductCalendarInfoMsg : IProcessProductCalendarInfoMsg
    {
        private readonly IBaseContracts _baseContracts;
        private readonly IContinuousSubscriptionMachine _continuousSubscriptionMachine;
        private readonly IRaiseProductCalendarUpdatedEvent _raiseProductCalendarUpdatedEvent;
        private readonly IApiLog _log;

        public ProcessProductCalendarInfoMsg(
            IBaseContracts baseContracts,
            IContinuousSubscriptionMachine continuousSubscriptionMachine,
            IRaiseProductCalendarUpdatedEvent raiseProductCalendarUpdatedEvent,
            IApiLog log)
        {
            _baseContracts = baseContracts;
            _continuousSubscriptionMachine = continuousSubscriptionMachine;
            _raiseProductCalendarUpdatedEvent = raiseProductCalendarUpdatedEvent;
            _log = log;
        }
        
        public LanguageExt.Unit Process(ProductCalendarInfoMsg calendarInfoMsg)
        {
            // The raw message ID is turned into a BaseContractID before the lookup.
            return _baseContracts.Get(BaseContractID.Create(calendarInfoMsg.BaseContractID))
                .Match(
                    baseContract =>
                    {
                        // The calendar is rebuilt wholesale from the message, not merged. Each
                        // entry keeps its contract ID, expiration date and month, plus the month
                        // formatted by ContractMonthYear.ExpirationMonthToStringMYY.
                        baseContract.ProductCalendar = 
                            calendarInfoMsg.ProductCalendar.Select(pc => new Api.Contracts.ContractMonth(ContractID.Create(pc.ContractID), 
                                pc.ExpirationDate, 
                                pc.ExpirationMonth, 
                                ContractMonthYear.ExpirationMonthToStringMYY(pc.ExpirationMonth))).ToList();

                        // Runs after the calendar is replaced, so the machine and the event both
                        // see the new list.
                        _continuousSubscriptionMachine.ProcessProductCalendar(calendarInfoMsg, baseContract);
                        _raiseProductCalendarUpdatedEvent.Raise(DomainToClientTransforms.ToClient(baseContract));
                    },
                    () => { _log.LogCore($"Cannot find base contract, ID: {calendarInfoMsg.BaseContractID}"); });
        }
    }
}
