/*
 * Maps an AlgorithmType value to a new symmetric cipher object from System.Security.Cryptography.
 */
using System;
using System.Security.Cryptography;

namespace BRIRETO.Domain.Common.Encryption
{
    public static class CryptoExtensions
    {
        /// <summary>
        /// Convert given CryptoAlgorithmType into a provider
        /// </summary>
        public static SymmetricAlgorithm ToProvider(this AlgorithmType cryptoAlgorithmType)
        {
            // Each call returns a new provider, which the caller must dispose. Values outside the
            // enum, such as integers cast to it, throw NotSupportedException.
            switch (cryptoAlgorithmType)
            {
                case AlgorithmType.RC2:
                    return new RC2CryptoServiceProvider();
                case AlgorithmType.AES:
                    return new AesCryptoServiceProvider();
                default:
                    throw new NotSupportedException(string.Format("Crypto algorithm '{0}' is not supported", cryptoAlgorithmType));
            }
        }

    }
}
