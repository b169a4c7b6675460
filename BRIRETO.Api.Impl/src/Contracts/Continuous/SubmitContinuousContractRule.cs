/*
 * Turns a schedule or spot-month splicing template into an UpdateContinuousContractRuleMsg and
 * sends it. Both messages carry the base contract ID and the adjustment. Each sets exactly one of
 * ScheduleRule or SpotMonthRule and leaves the other unset. Sending changes nothing local.
 */
using System.Linq;
using BRIRETO.Api.Contracts.Continuous;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Msgs.Contracts.Continuous;
using BRIRETO.Api.Msgs.Order.Sent.Contracts;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Contracts.Continuous
{
    internal class SubmitContinuousContractRule : ISubmitContinuousContractRule
    {
        private readonly ISendMsg _sendMsg;

        public SubmitContinuousContractRule(ISendMsg sendMsg) => _sendMsg = sendMsg;
        
        public void SubmitSchedule(ScheduleSplicingRuleTemplate template) => _sendMsg.Send(CreateScheduleRequest(template));

        public void SubmitSpotMonth(SpotMonthSplicingRuleTemplate template) => _sendMsg.Send(CreateSpotMonthRequest(template));

        private static UpdateContinuousContractRuleMsg CreateScheduleRequest(ScheduleSplicingRuleTemplate template)
        {
            // Each template item maps to one ScheduleRuleItemMsg, in the same order, with its raw
            // contract ID, switch date and enabled flag. Disabled items are sent too, not filtered
            // out.
            return new UpdateContinuousContractRuleMsg
            {
                Rule = new ContinuousContractRuleMsg
                {
                    BaseContractID = template.BaseContractID.Value,
                    Adjustment = template.Adjustment,
                    ScheduleRule = new ScheduleSplicingRuleMsg
                    {
                        Items = template.Items.Select(i=>new ScheduleRuleItemMsg
                        {
                            ContractID = i.ContractID.Value,
                            SwitchDate = i.SwitchDate,
                            IsEnabled = i.IsEnabled
                        }).ToList()
                    }
                }
            };
        }

        private static UpdateContinuousContractRuleMsg CreateSpotMonthRequest(SpotMonthSplicingRuleTemplate template)
        {
            // Only DeltaDays describes the spot-month rule, and no schedule items are sent.
            return new UpdateContinuousContractRuleMsg
            {
                Rule = new ContinuousContractRuleMsg
                {
                    BaseContractID = template.BaseContractID.Value,
                    Adjustment = template.Adjustment,
                    SpotMonthRule = new SpotMonthSplicingRuleMsg
                    {
                        DeltaDays = template.DeltaDays
                    }
                }
            };
        }

    }
}
