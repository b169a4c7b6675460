namespace BRIRETO.WinForms.ExtList.Formats {
    /// <summary> A money amount in the base currency </summary>
    public class MoneyFormatter : Formatter<double> {
        public override string Format(double item) => Format_(item);

        public static string Format_(double item) => item.ToString("$#,0.00");
    }
}
