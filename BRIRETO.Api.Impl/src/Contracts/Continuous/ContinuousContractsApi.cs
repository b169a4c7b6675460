/*
 * Public entry point for continuous-contract features, made of thin pass-throughs to injected
 * collaborators. Event subscriptions are forwarded to the event sources, so handlers are stored
 * there and this object keeps no handler list of its own. Rule submission, rule removal and
 * product-calendar requests are each handed to a single service, and none of these calls returns a
 * value to the caller.
 */
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Continuous;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Contracts.Continuous;

internal class ContinuousContractsApi : IContinuousContractsApi
{
   /// <summary>
   /// Adding or removing a handler here changes the ContinuousContractRuleChanged event on the
   /// injected source directly.
   /// </summary>
   public event GFApiEventHandler<ContinuousContractRuleChangedEventArgs> RuleChanged
   {
      add => _continuousContractRuleChangedEvent.ContinuousContractRuleChanged += value;
      remove => _continuousContractRuleChangedEvent.ContinuousContractRuleChanged -= value;
   }

   public event GFApiEventHandler<ProductCalendarUpdatedEventArgs> ProductCalendarUpdated
   {
      add => _productCalendarUpdatedEvent.ProductCalendarUpdated += value;
      remove => _productCalendarUpdatedEvent.ProductCalendarUpdated -= value;
   }

   private readonly IContinuousContractRuleChangedEvent _continuousContractRuleChangedEvent;
   private readonly ISubmitContinuousContractRule _submitContinuousContractRule;
   private readonly IRemoveContinuousContractRule _removeContinuousContractRule;
   private readonly IProductCalendarUpdatedEvent _productCalendarUpdatedEvent;
   private readonly IRequestProductCalendar _requestProductCalendar;

   /// <summary>
   /// Arguments are stored as given with no null checks, so a null collaborator only fails when the
   /// member that uses it is called.
   /// </summary>
   public ContinuousContractsApi(
      IContinuousContractRuleChangedEvent continuousContractRuleChangedEvent,
      ISubmitContinuousContractRule submitContinuousContractRule,
      IRemoveContinuousContractRule removeContinuousContractRule,
      IProductCalendarUpdatedEvent productCalendarUpdatedEvent,
      IRequestProductCalendar requestProductCalendar)
   {
      _continuousContractRuleChangedEvent = continuousContractRuleChangedEvent;
      _submitContinuousContractRule = submitContinuousContractRule;
      _removeContinuousContractRule = removeContinuousContractRule;
      _productCalendarUpdatedEvent = productCalendarUpdatedEvent;
      _requestProductCalendar = requestProductCalendar;
   }

   public void SubmitSpotMonthSplicingRule(SpotMonthSplicingRuleTemplate template)
   {
      _submitContinuousContractRule.SubmitSpotMonth(template);
   }

   public void SubmitScheduleSplicingRule(ScheduleSplicingRuleTemplate template)
   {
      _submitContinuousContractRule.SubmitSchedule(template);
   }

   /// <summary>
   /// Restoring the default rule is done by removing the stored rule for this base contract through
   /// the remove service.
   /// </summary>
   public void RestoreDefaultRule(BaseContractID baseContractID)
   {
      _removeContinuousContractRule.Remove(baseContractID);
   }

   public void RequestProductCalendar(BaseContractID baseContractID)
   {
      _requestProductCalendar.Request(baseContractID);
   }
}
