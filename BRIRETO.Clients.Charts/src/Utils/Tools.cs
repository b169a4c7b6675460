/*
 * Static helpers for the chart client: clamping doubles into RGB colors, blending colors, short
 * type names, turning formula text into identifier-safe names, widening numeric format strings,
 * deep copies through a serializer round trip, aligning times to bar starts and culture-invariant
 * number parsing. The methods share no state and can be called in any order.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;

namespace BRIRETO.Clients.Charts.Utils
{
    public static class Tools
    {
        public const string GeneralCategory = "General";
        public const string ShowAlertsCategory = "Show Alerts";
        public const string DisplacementProperty = "Displacement";
        public const string TickByTickUpdateProperty = "TickByTickUpdate";
        public const string SkipWindowFirstBarsProperty = "SkipWindowFirstBars";
        public const string HistoricalPeriodProperty = "HistoricalPeriod";

        public static Color ColorFromRGB(double R, double G, double B)
        {
            // Each channel is cut toward zero and then clamped to 0..255, so 300.7 gives 255 and
            // -4 gives 0; the color is fully opaque.
            return Color.FromArgb(Math.Max(Math.Min((int)R, 255), 0),
                Math.Max(Math.Min((int)G, 255), 0),
                Math.Max(Math.Min((int)B, 255), 0));
        }
		
		public static string GetSimplifiedType(Type type)
		{
			if (type == typeof(Int32))
				return "int";
            else if (type == typeof(String))
                return "string";
			else
				return type.FullName;
		}
		
		public static string ObfuscatedFormula(string p)
		{
			string result = string.Empty;
			for (int i = 0; i < p.Length; i++) {
				char c = p[i];
				// A leading digit gets an underscore first, so "3x" becomes "_3x"; each listed
				// symbol becomes a word and any other non-alphanumeric becomes "_", so "a+b%"
				// gives "aPlusbPercent".
				if (i == 0 && char.IsDigit(c))
					result += "_";
				
				if (c == '%')
					result += "Percent";
				else if (c == '+')
					result += "Plus";
				else if (c == '-')
					result += "Minus";
				else if (c == '/')
					result += "Slash";
				else if (c == '*')
					result += "Star";
				else if (c == '&')
					result += "Amp";
				else if (c == '$')
					result += "Dollar";
				else if (c == '@')
					result += "At";
				else if (c == '<')
					result += "Less";
				else if (c == '>')
					result += "Greater";
				else if (c == '=')
					result += "Equal";
				else if (!char.IsLetterOrDigit(c))
					result += "_";
				else
					result += c;
			}
			return result;
		}
		
		public static T[] ToArray<T>(T obj)
		{
			return new T[] { obj };
		}
		
		public static string MorePreciseFormat(string Format)
		{
			return MorePreciseFormat(Format, 1);
		}
		
		public static string MorePreciseFormat(string Format, int AdditionalDigits)
		{
			if (Format.Length <= 1)
				return Format;
			// The first character is kept and the rest is read as an int and increased, so "F2"
			// with the default 1 gives "F3"; a non-numeric tail makes int.Parse throw.
			return String.Format("{0}{1}", Format[0], int.Parse(Format.Substring(1)) + AdditionalDigits);
		}
		
		public static Color MixColor(Color C1, Color C2, int Weight1)
		{
			int Weight2 = Weight1 + 1;
			// C1 counts Weight1 times and C2 once: Weight1 3 with red 200 and 0 gives 600/4 = 150;
			// a Weight1 of -1 divides by zero.
			return Color.FromArgb((C1.R * Weight1 + C2.R) / Weight2, (C1.G * Weight1 + C2.G) / Weight2, (C1.B * Weight1 + C2.B) / Weight2);
		}
		
		public static T Clone<T>(T obj)
		{
            // The copy writes the object as text with the serializer for its runtime type and
            // reads it back, so a null obj throws at GetType.
            StringWriter memoryStream = new StringWriter();
			BRIRETO.WinForms.Storage.Serializer.Get(obj.GetType()).Serialize(memoryStream, obj);
			return (T)(BRIRETO.WinForms.Storage.Serializer.Get(obj.GetType()).Deserialize(new StringReader(memoryStream.ToString())));
		}
				
		/// <summary>
		/// Start of the bar of the given length that holds dt, bars counted from an anchor time (a
		/// session's earlier close); a length of 0 (tick or volume bars) leaves dt as it is.
		/// </summary>
		public static DateTime AlignTime(DateTime dt, double minutes, DateTime dtPreviousCloseTime)
		{
			if (minutes <= 0)
				return dt;
			long barTicks = TimeSpan.FromMinutes(minutes).Ticks;
			// Floor keeps times before the anchor in the earlier bar: with 5-minute bars anchored
			// at 16:00, 16:07 returns 16:05 and 15:58 returns 15:55.
			long bars = (long)Math.Floor((double)(dt - dtPreviousCloseTime).Ticks / barTicks);
			return dtPreviousCloseTime.AddTicks(bars * barTicks);
		}

		public static double ToInvariantDouble(string s)
		{
			// "1.5" parses the same whatever the machine's locale.
			return double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
		}
    }
}
