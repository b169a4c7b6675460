/*
 * Turns a camel-cased compound name into an abbreviation made of the first letter of each word.
 * Text that expands to a single word comes back unchanged.
 */
using System.Text;
using BRIRETO.Domain.Common.Structures;

namespace BRIRETO.Domain.Common.Extensions
{
	public static class CompoundTypeExtensions
	{
		public static string ToAbbreviation(this string compoundTypeString)
		{
			var expandedType = Tools.ExpandCamelCasing(compoundTypeString);

			var split = expandedType.Split(' ');
			if (split.Length == 1) return split[0];

			var abbr = new StringBuilder();
			// The expanded text "Volume Bar" splits into two words and yields "VB". The length
			// check skips empty pieces that doubled spaces leave.
			foreach (var s in split)
			{
				if (s.Length > 0) abbr.Append(s[0]);
			}

			return abbr.ToString();
		}
	}
}
