/*
 * Makes the DOM bracket-order manager usable from charts; the override always gives "Chart" as the
 * comment for bracket legs.
 */
using BRIRETO.Clients.WinForms.Panels.Dom;

namespace BRIRETO.Clients.Charts.TradeMode
{
    public class ChartBracketOrdersManager : DomBracketOrdersManager
    {
        public static ChartBracketOrdersManager Instance = new ChartBracketOrdersManager();

        protected override string GetComment(BracketLegs bracketLegs)
        {
            return "Chart";
        }
    }
}
