using BRIRETO.Domain.Common.Encryption;

namespace BRIRETO.Api.Impl.Utils
{
    internal interface ISupportedCryptoAlgorithm
    {
        AlgorithmType Get();
    }
}
