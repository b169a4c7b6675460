/*
 * Computes the certificate once, on first request, and reuses it afterwards.
 */
using BRIRETO.Api.Impl.Utils.Hash;
using BRIRETO.Domain.Common.HashTools;
using System;

namespace BRIRETO.Api.Impl.Connection
{
    class GetCertificate : IGetCertificate
    {
        readonly Lazy<Certificate> _certificate;

        public GetCertificate()
        {
            // Lazy's default mode runs Calculate at most once, even if Get is called from several
            // threads at the same time.
            _certificate = new Lazy<Certificate>(CalculateCertificate.Calculate);
        }

        public Certificate Get()
        {
            return _certificate.Value;
        }
    }
}
