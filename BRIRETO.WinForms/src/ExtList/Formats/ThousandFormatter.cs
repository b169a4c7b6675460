/*
 * Groups thousands without decimals: 12345 gives "12,345", and 1234.6 rounds to "1,235".
 */
namespace BRIRETO.WinForms.ExtList.Formats {
    public class ThousandFormatter<T> : StringFormatter<T> where T:struct {
        public ThousandFormatter() : base("#,0") { }
    }
}
