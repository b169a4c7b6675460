/*
 * Names the symmetric ciphers that CryptoExtensions.ToProvider can create.
 */
namespace BRIRETO.Domain.Common.Encryption
{
    public enum AlgorithmType
    {
        RC2,
        AES
    }
}
