/*
 * Column builder for double values that applies the money style on construction.
 */
namespace BRIRETO.Clients.WinForms.Classes.Columns
{
  public class MoneyColumnBuilder<T> : ColumnBuilder<T, double>
  {
    public MoneyColumnBuilder(string title) : base(title) => WithMoneyStyle();
  }
}
