/*
 * Method attribute carrying a category string, usable once per method and inherited by overrides.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Design
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class WizardConditionAttribute : Attribute
    {
        public string Category { get; set; }
    }
}
