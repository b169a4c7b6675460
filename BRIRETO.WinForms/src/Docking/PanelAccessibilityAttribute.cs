/*
 * Base for attributes that report a panel's accessibility through Accessible.
 */
using System;

namespace BRIRETO.WinForms.Docking
{
	public abstract class PanelAccessibilityAttribute : Attribute
	{
		public abstract Boolean Accessible { get; }
	}
}
