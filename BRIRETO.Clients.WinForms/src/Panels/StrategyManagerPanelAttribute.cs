/*
 * Makes the strategy manager panel accessible only while the global config's
 * LastEntitledServerStrategies flag is true.
 */
using System;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Docking;
using GlobalObject = BRIRETO.Clients.WinForms.Classes.Global.Global;

namespace BRIRETO.Clients.WinForms.Panels
{
    public class StrategyManagerPanelAttribute: PanelAccessibilityAttribute
    {
        public override Boolean Accessible => GlobalObject.GlobalConfig.LastEntitledServerStrategies;
    }
}
