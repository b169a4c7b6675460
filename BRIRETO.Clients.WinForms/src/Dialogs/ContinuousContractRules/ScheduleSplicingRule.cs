using System;
using System.Collections.Generic;
using BRIRETO.Api.Contracts.Continuous;

namespace BRIRETO.Clients.WinForms.Dialogs.ContinuousContractRules
{
    /// <summary>
    /// Schedule based splicing rule based on Exp Date column with individual shift days from Exp Date
    /// </summary>
    public class ScheduleSplicingRule : ISplicingRule
    {
        public ScheduleSplicingRule(IReadOnlyList<ScheduleRuleItem> items)
        {
            Items = items ?? throw new ArgumentNullException(nameof(items));
        }

        public IReadOnlyList<ScheduleRuleItem> Items { get; }
    }
}
