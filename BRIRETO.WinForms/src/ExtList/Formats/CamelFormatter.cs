/*
 * Formats any value through the Localize extension and offers a shared Instance plus a static
 * Format_ for direct calls.
 */
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.ExtList.Formats {
	public class CamelFormatter<T> : Formatter<T> {
		public static readonly CamelFormatter<T> Instance = new CamelFormatter<T>();

		public override string Format(T item) {
			return Format_(item);
		}

		public static string Format_(T item) {
			return item.Localize();
		}
	}
}
