/*
 * Answers a price-server auth challenge with a logon. It logs the reported server version, and a
 * mismatch with the expected version is only logged, never treated as an error. If a connection
 * context exists for the price server, it builds an RSA provider from the challenge's modulus,
 * exponent and server version. It then has the price connection write a logon request made from
 * the stored credentials, the challenge's timestamp and token, and client and environment details.
 * Without a context, nothing is sent.
 */
using BRIRETO.Api.Connection;
using BRIRETO.Api.Impl.Connection.Machine;
using BRIRETO.Api.Impl.Config;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Price.Received.Connection;
using BRIRETO.Api.Msgs.Price.Sent.Connection;
using BRIRETO.Api.Values.Config;

namespace BRIRETO.Api.Impl.Connection.Price
{
    internal class ProcessPriceAuthChallenge : IProcessPriceAuthChallenge
    {
        private readonly IGetRsaProvider _getRsaProvider;
        private readonly IGetConnectionContext _getConnectionContext;
        private readonly IPriceConnection _priceConnection;
        private readonly IGetBrandID _getBrandID;
        private readonly IGetMachineID _getMachineID;
        private readonly IGetCertificate _getCertificate;
        private readonly IApiLog _log;
        /// <summary>
        /// The only feature flag sent in price logon requests.
        /// </summary>
        public const APIFeatures SupportedFeatures = APIFeatures.PlaidAggregation;
        private const string ExpectedServerVersion = "WelveNia Price Server v4.1.0.0";

        public ProcessPriceAuthChallenge(IGetRsaProvider getRsaProvider,
            IGetConnectionContext getConnectionContext, IPriceConnection priceConnection,
            IGetBrandID getBrandID, IGetMachineID getMachineID, IGetCertificate getCertificate, IApiLog log)
        {
            _getRsaProvider = getRsaProvider;
            _getConnectionContext = getConnectionContext;
            _priceConnection = priceConnection;
            _getBrandID = getBrandID;
            _getMachineID = getMachineID;
            _getCertificate = getCertificate;
            _log = log;
        }

        public void Process(PriceAuthChallengeMsg msg)
        {
            _log.LogCore($"Received AuthChallenge from {msg.ServerVersion}");

            // Exact string comparison; any difference is logged and the logon continues.
            if (msg.ServerVersion != ExpectedServerVersion)
            {
                _log.LogCore($"Unexpected server version. Expected: {ExpectedServerVersion}, Actual: {msg.ServerVersion}. Probably GFAPI is out of date.");
            }

            // With no context for ServerType.Price, IfSome skips the body and no logon is written.
            _getConnectionContext.Get(ServerType.Price).IfSome(info =>
            {
                _priceConnection.WriteLogon(
                    _getRsaProvider.Get(msg.PublicKeyM, msg.PublicKeyE, msg.ServerVersion),

                    CreateLogonRequest
                    (
                        info.UserName, info.Password, info.UUID, msg.Timestamp, msg.Token,
                        info.ShouldForceLogin
                    ));
            });
        }

        /// <summary>
        /// Timestamp and token come back from the challenge unchanged, and ShouldForceLogin is sent
        /// as KickExisting.
        /// </summary>
        private PriceLogonRequest CreateLogonRequest(
            string userName, string password, string uuid, System.DateTime timestamp, int sessionToken,
            bool shouldForceLogin)
        {
            return new PriceLogonRequest
            {
                UserName = userName,
                Password = password,
                ClientVersion = _getCertificate.Get().StrongName,
                APIVersion = GetType().Assembly.GetName().Version.ToString(),
                FrameworkVersion = SystemInfo.FrameworkVersion,
                BrandId = _getBrandID.Get(),
                OSVersion = SystemInfo.OSVersion,
                AppID = uuid,
                Timestamp = timestamp,
                Token = sessionToken,
                KickExisting = shouldForceLogin,
                Features = SupportedFeatures,
                MachineId = _getMachineID.Get()
            };
        }
    }
}
