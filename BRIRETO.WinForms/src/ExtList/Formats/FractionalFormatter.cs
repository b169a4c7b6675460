/*
 * Formats doubles with grouping and up to four decimals, so 1234.5 gives "1,234.5". Do uses a
 * shared singleton.
 */
namespace BRIRETO.WinForms.ExtList.Formats {
	public class FractionalFormatter : StringFormatter<double> {
		public FractionalFormatter() : base("#,#0.####") { }

		public static string Do(double a) => Formatter.Format(a);


		public static Formatter<double> Formatter => Singleton<FractionalFormatter>.Instance;
	}
}
