/*
 * Sent message of three byte-array fields: an encrypted key, an IV and a list of encrypted chunks,
 * each chunk its own array.
 */
using System.Collections.Generic;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Price.Sent.Connection
{
    [TopMsgTypeTag(PriceMsgIDs.AuthResponseMsg)]
    public class AuthResponseMsg : IPriceRequestMsg
    {
        [Tag(1)]
        public byte[] EncryptedKey;

        [Tag(2)]
        public byte[] IV;

        [Tag(3)]
        public List<byte[]> EncryptedChunks;
    }
}
