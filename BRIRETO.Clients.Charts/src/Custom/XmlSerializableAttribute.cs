/*
 * A marker attribute with no members; Fibonacci marks its stored colors, levels and settings with
 * it.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom
{
	public class XmlSerializableAttribute : Attribute
	{
		public XmlSerializableAttribute()
		{
		}
	}
}
