/*
 * Summary of one pairing run: accumulated cash difference, average price and net position.
 */
namespace BRIRETO.Api.Impl.FuturesPairer
{
    internal struct PairingResult
    {
        public double CashDiff;
        public double AvgPrice;
        public int NetPos;
    }
}
