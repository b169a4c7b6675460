/*
 * Makes a panel accessible only when the base futures-panel check passes and the global config's
 * LastEntitledMarginCalculator flag is set.
 */
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PanelAccessibility;
using BRIRETO.Filtering.Conditions;

namespace BRIRETO.Clients.WinForms.Panels.MarginCalculator
{
    public class MarginCalculatorEntitledPanel : FuturesPanelAttribute
    {
        public override bool Accessible
        {
            get
            {
                return base.Accessible && Global.GlobalConfig.LastEntitledMarginCalculator;
            }
        }
    }
}
