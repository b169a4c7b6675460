/*
 * Explicit values fix each algorithm's number: RC2 is 0, AES 1.
 */
namespace BRIRETO.Api.Msgs.Connection
{
    /// <summary>Specifies the type of crypto algorithm to use for market data transmission.</summary>
    public enum CryptoAlgorithmType
    {
        RC2 = 0,
        AES = 1
    }
}
