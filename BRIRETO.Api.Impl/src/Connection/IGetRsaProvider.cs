/*
 * Builds an RSA provider from the byte arrays publicKeyM and publicKeyE together with the server
 * version string.
 */
using System.Security.Cryptography;

namespace BRIRETO.Api.Impl.Connection
{
    internal interface IGetRsaProvider
    {
        RSACryptoServiceProvider Get(byte[] publicKeyM, byte[] publicKeyE, string serverVersion);
    }
}
