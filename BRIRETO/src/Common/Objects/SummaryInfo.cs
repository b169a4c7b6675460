/*
 * Plain data holder for one category's transaction count and total, shown with a currency symbol;
 * its strings start empty.
 */
namespace BRIRETO.Common.Objects
{
    public class SummaryInfo
    {
        public string CategoryName;
        public int NumberOfTransactions;
        public decimal Total;
        public string CurrencySymbol;

        public SummaryInfo()
        {
            CategoryName = string.Empty;
            CurrencySymbol = "";
        }
    }
}
