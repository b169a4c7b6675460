/*
 * Requests that open, keep and close a client session on the order side, each an IOrderRequestMsg
 * bound to an OrderMsgIDs entry. OrderLogonRequest carries credentials plus client, platform and
 * version details. The smaller classes each carry one or a few values, such as a timestamp, key
 * material or error text.
 */
using System;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.Sent.Connection
{
    [TopMsgTypeTag(OrderMsgIDs.OpenSessionMsg)]
    public class OpenSessionMsg : IOrderRequestMsg
    {
        [Tag(1)]
        public string ProtocolVersion;
    }

    [TopMsgTypeTag(OrderMsgIDs.PingReplyMsg)]
    public class PingReplyMsg : IOrderRequestMsg
    {
        /// <summary>
        /// Nothing here forces UTC, so the value is whatever DateTime the caller assigns, with the
        /// Kind it was given.
        /// </summary>
        [Tag(1)]
        public DateTime ClientUtcNow;
    }

    [TopMsgTypeTag(OrderMsgIDs.AuthResponseMsg)]
    public class AuthResponseMsg : IOrderRequestMsg
    {
        [Tag(1)]
        public byte[] EncryptedKey;

        [Tag(2)]
        public byte[] IV;

        [Tag(3)]
        public Msgs.Connection.CryptoAlgorithmType AlgorithmType;
    }

    [TopMsgTypeTag(OrderMsgIDs.DisconnectSessionMsg)]
    public class DisconnectSessionMsg : IOrderRequestMsg
    {
        [Tag(1)]
        public string AppID;
    }

    [TopMsgTypeTag(OrderMsgIDs.ExceptionMsg)]
    public class ExceptionMsg : IOrderRequestMsg
    {
        [Tag(1)]
        public string Message;

        [Tag(2)]
        public string Exception;
    }

    [TopMsgTypeTag(OrderMsgIDs.LogonRequest)]
    public class OrderLogonRequest : IOrderRequestMsg
    {
        [Tag(1)]
        public string UserName;

        /// <summary>
        /// In this class, Password is the only field that carries the Sensitive attribute in
        /// addition to its tag.
        /// </summary>
        [Tag(2), Sensitive]
        public string Password;

        [Tag(3)]
        public string ClientVersion;

        [Tag(4)]
        public string APIVersion;

        [Tag(5)]
        public string FrameworkVersion;

        [Tag(6)]
        public int BrandId;

        [Tag(7)]
        public string OSVersion;

        [Tag(8)]
        public string AppID;

        [Tag(9)]
        public DateTime Timestamp;

        [Tag(10)]
        public int Token;

        [Tag(11)]
        public bool KickExisting;

        [Tag(12)]
        public Values.Config.APIFeatures Features;

        [Tag(13)]
        public string MachineId;
    }
}
