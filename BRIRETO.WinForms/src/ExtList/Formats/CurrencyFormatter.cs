/*
 * Writes a double grouped with two decimals, a space, then the currency text. For example, 1234.5
 * with "EUR" gives "1,234.50 EUR" in English cultures.
 */
namespace BRIRETO.WinForms.ExtList.Formats {
    public class CurrencyFormatter : Formatter<double> {
        public CurrencyFormatter(string currency) {
            _currency = currency;
        }

        public override string Format(double item) => item.ToString("#,0.00") + " " + _currency;

        private readonly string _currency;
    }
}
