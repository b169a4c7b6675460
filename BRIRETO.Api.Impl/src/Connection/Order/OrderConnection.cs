/*
 * Handles the order server's logon handshake and message typing. WriteLogon picks a symmetric
 * algorithm and generates a fresh key and IV. It sends them in an AuthResponseMsg, with the key
 * RSA-encrypted under the server's public key. It then sets that provider on the stream and writes
 * the logon request. GetTypeFromTag resolves incoming tags through a map built once for each
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using BRIRETO.Domain.Common.Encryption;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Threading;
using BRIRETO.Api.Msgs.Connection;
using BRIRETO.Api.Msgs.Order;
using BRIRETO.Api.Msgs.Order.Received.Connection;
using BRIRETO.Api.Msgs.Order.Sent.Connection;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Net;
using BRIRETO.Domain.Common.Structures;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Connection.Order
{
    internal class OrderConnection : ApiConnection<IOrderRequestMsg, IOrderResponseMsg>, IOrderConnection
    {
        /// <summary>
        /// Tag-to-type map over IOrderResponseMsg types, with OrderLoginResponseMsg passed in as an
        /// additional type.
        /// </summary>
        private readonly Dictionary<int, Type> _tagToType = GetDeserializationTypeMap.Get<IOrderResponseMsg>(typeof(OrderLoginResponseMsg).Yield());
        private readonly ISupportedCryptoAlgorithm _supportedCryptoAlgorithm;

        public OrderConnection(IConnectProtoClient connectProtoClient, IApiInvoke apiInvoke, IApiLog log, ISupportedCryptoAlgorithm supportedCryptoAlgorithm)
            : base(connectProtoClient, apiInvoke, log)
        {
            _supportedCryptoAlgorithm = supportedCryptoAlgorithm;
        }

        public void WriteLogon(RSACryptoServiceProvider rsa, IOrderRequestMsg logonRequest)
        {
            // The first branch runs only when a proto client is open; with no client the call
            // throws and nothing is written.
            OpenedProtoClient.Match(
                stream =>
                {
                    var algType = _supportedCryptoAlgorithm.Get();
                    var cryptoProvider = algType.ToProvider();

                    cryptoProvider.GenerateKey();
                    cryptoProvider.GenerateIV();

                    // The key goes out RSA-encrypted with PKCS#1 v1.5 padding, because the false
                    // flag turns off OAEP; the IV is sent as is.
                    stream.WriteSync(new AuthResponseMsg
                    {
                        EncryptedKey = rsa.Encrypt(cryptoProvider.Key, false),
                        IV = cryptoProvider.IV,
                        AlgorithmType = EnumMap<AlgorithmType, CryptoAlgorithmType>.Map(algType)
                    });

                    // The order matters: the auth response is written before the provider is set
                    // and the logon request after it.
                    stream.SetCryptoProvider(cryptoProvider);
                    stream.WriteSync(logonRequest);
                },
                () => { throw new InvalidOperationException("Order connection closed"); });
        }

        protected override Type GetTypeFromTag(int tag)
        {
            try
            {
                return _tagToType[tag];
            }
            catch
            {
                // Any failed lookup, such as an unknown tag, is rethrown as a plain Exception
                // naming the tag, and the original exception is dropped.
                throw new Exception($"Tag {tag} not found in deserialization assembly types");
            }
        }
    }
}
