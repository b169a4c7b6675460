/*
 * Picks AES when the process has a managed entry assembly. It picks RC2 otherwise, as when the
 * code is loaded from an unmanaged host.
 */
using System.Reflection;
using BRIRETO.Domain.Common.Encryption;


namespace BRIRETO.Api.Impl.Utils
{
    internal class SupportedCryptoAlgorithm : ISupportedCryptoAlgorithm
    {
        public AlgorithmType Get()
        {
            if (Assembly.GetEntryAssembly() != null)
                return AlgorithmType.AES;

            return AlgorithmType.RC2;
        }
    }
}
