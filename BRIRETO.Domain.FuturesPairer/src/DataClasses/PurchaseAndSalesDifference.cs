/*
 * Splits a purchase-and-sales amount into swept and unswept parts; Add returns a new sum and
 * leaves both operands unchanged.
 */
namespace BRIRETO.Domain.FuturesPairer.DataClasses
{
    public struct PurchaseAndSalesDifference
    {
        public decimal Swept;
        public decimal Unswept;

        public double Total => (double)(Swept + Unswept);

        public PurchaseAndSalesDifference Add(PurchaseAndSalesDifference another)
        {
            return new PurchaseAndSalesDifference { Swept = Swept + another.Swept, Unswept = Unswept + another.Unswept };
        }
    }
}
