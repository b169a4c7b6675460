/*
 * Defines an attribute for classes, methods or properties that keeps the display name string its
 * constructor receives in a settable property.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Design
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property)]
	public class DisplayNameAttribute : Attribute
	{
		public string Name { get; set; }

	    public DisplayNameAttribute(string displayName)
		{
			Name = displayName;
		}
	}
}
