/*
 * Provides the Certificate used by the connection code.
 */
using BRIRETO.Domain.Common.HashTools;

namespace BRIRETO.Api.Impl.Connection
{
    internal interface IGetCertificate
    {
        Certificate Get();
    }
}
