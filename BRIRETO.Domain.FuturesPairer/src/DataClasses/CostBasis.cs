/*
 * Plain value pairing an average price with a signed net position.
 */
using BRIRETO.Domain.FuturesPairer.DataClasses;

namespace BRIRETO.Domain.FuturesPairer.DataClasses
{
    public struct CostBasis
    {
        public decimal AvgPrice;
        public long NetPos;
    }
}
