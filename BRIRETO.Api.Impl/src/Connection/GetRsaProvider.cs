/*
 * Builds an RSA provider that holds only a public key, taken from the modulus and exponent bytes
 * supplied by the caller.
 */
using System.Security.Cryptography;

namespace BRIRETO.Api.Impl.Connection
{
    class GetRsaProvider : IGetRsaProvider
    {
        public RSACryptoServiceProvider Get(byte[] publicKeyM, byte[] publicKeyE, string serverVersion)
        {
            var rsaXmlProvider = new RSACryptoServiceProvider();

            // No private parameters are set, so the provider can encrypt or verify but cannot
            // decrypt or sign.
            rsaXmlProvider.ImportParameters(new RSAParameters { Modulus = publicKeyM, Exponent = publicKeyE });

            return rsaXmlProvider;
        }
    }
}
