/*
 * Handles the price server's logon and message typing. WriteLogon serializes the logon request and
 * RSA-encrypts the bytes in chunks with the server's key. It sends the chunks as the
 * EncryptedChunks of one AuthResponseMsg, with no symmetric key and no change to the stream's
 * crypto. GetTypeFromTag resolves incoming tags through a map built once for each instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Threading;
using BRIRETO.Api.Msgs.Price;
using BRIRETO.Api.Msgs.Price.Received.Connection;
using BRIRETO.Api.Msgs.Price.Sent.Connection;
using BRIRETO.Net;
using BRIRETO.Domain.Common;
using BRIRETO.ProtoSharp;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Connection.Price
{
    internal class PriceConnection : ApiConnection<IPriceRequestMsg, IPriceResponseMsg>, IPriceConnection
    {
        /// <summary>
        /// Tag-to-type map over IPriceResponseMsg types, with PriceLoginResponseMsg passed in as an
        /// additional type.
        /// </summary>
        private readonly Dictionary<int, Type> _tagToType = GetDeserializationTypeMap.Get<IPriceResponseMsg>(typeof(PriceLoginResponseMsg).Yield());

        public PriceConnection(IConnectProtoClient connectProtoClient, IApiInvoke apiInvoke, IApiLog log)
            : base(connectProtoClient, apiInvoke, log) { }
        
        public void WriteLogon(RSACryptoServiceProvider rsa, IPriceRequestMsg logonRequest)
        {
            // Without an open proto client this throws instead of serializing or sending.
            OpenedProtoClient.Match(
                stream => Write(stream, rsa.RSAChunkEncrypt(BRIRETO.ProtoSharp.Serialization.SerializeMsg<IPriceRequestMsg>.Serialize(logonRequest)).ToList()),
                () => { throw new InvalidOperationException("Price connection closed"); });
        }
        
        private static void Write(IProtoClient<IPriceRequestMsg, IPriceResponseMsg> stream, List<byte[]> chunks)
        {
            // The whole logon travels as this single message of encrypted chunks.
            stream.WriteSync(new AuthResponseMsg { EncryptedChunks = chunks });
        }

        protected override Type GetTypeFromTag(int tag)
        {
            try
            {
                return _tagToType[tag];
            }
            catch
            {
                // An unknown tag surfaces as a plain Exception naming the tag, and the original
                // exception is dropped.
                throw new Exception($"Tag {tag} not found in deserialization assembly types");
            }
        }
    }
}
