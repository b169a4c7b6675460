/*
 * Static helpers turning optional and plain numbers into display text. A None option becomes an
 * empty string, and a Some value goes through the given format or ToString.
 */
using System;
using LanguageExt;

namespace BRIRETO.WinForms.ExtList.Formats {
	public static class FormatFuncs {
		public static string FormatOption<T>(Option<T> option) {
			return FormatOption(option, v => v.ToString());
		}

		public static string FormatOption<T>(Option<T> option, Func<T, string> format) {
			return option.Match(format, () => "");
		}

		public static string FormatVolume(Option<int> item) {
			return FormatOption(item, FormatVolume);
		}

		public static string FormatVolume(int item) {
			// "N0" groups thousands with no decimals, so 1234567 gives "1,234,567" in English
			// cultures.
			return item.ToString("N0");
		}

		public static string FormatVolume(Option<uint> item) {
			return FormatOption(item, FormatVolume);
		}

		public static string FormatVolume(uint item) {
			return item.ToString("N0");
		}

		public static string FormatVolume(ulong item) {
			return item.ToString("N0");
		}

		public static string FormatPercent(Option<double> value) {
			return FormatOption(value, FormatPercent);
		}

		public static string FormatPercent(double value) {
			// The value is a fraction: 0.12345 becomes 12.345 and prints as "12.35%".
			return $"{value*100:0.00}%";
		}
	}
}
