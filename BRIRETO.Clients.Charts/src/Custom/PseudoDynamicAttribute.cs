/*
 * A marker attribute with no members; any meaning it has comes from code that checks for it.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom
{
	public class PseudoDynamicAttribute : Attribute
	{
		public PseudoDynamicAttribute()
		{
		}
	}
}
