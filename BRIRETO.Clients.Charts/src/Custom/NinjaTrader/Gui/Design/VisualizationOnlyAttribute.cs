/*
 * Marker attribute for properties, usable once per property and inherited by overrides.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Design
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited=true)]
    public class VisualizationOnlyAttribute : Attribute
    {
    }
}
