/*
 * A combo of StrategyType values shown through the shared camel-case formatter, with the _none
 * value kept out of the list by ExcludeItems.
 */
using System.Collections.Generic;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.Domain.Strategies;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket
{
    public class TicketOptionsTypeCombo : EnumExtCombo<StrategyType>
    {
        public TicketOptionsTypeCombo()
            : base(Singleton<CamelFormatter<StrategyType>>.Instance)
        {
            ExcludeItems = new List<StrategyType>
                           {
                               StrategyType._none
                           };
        }
    }
}
