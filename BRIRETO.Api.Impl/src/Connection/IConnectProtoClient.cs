/*
 * Opens a protocol client to a host and port, using getTypeFromTag to map each integer message tag
 * to a message Type.
 */
using BRIRETO.Api.Exceptions;
using BRIRETO.Api.Msgs;
using BRIRETO.Net;
using System;
using System.Net.Sockets;

namespace BRIRETO.Api.Impl.Connection
{
    public interface IConnectProtoClient
    {
        IProtoClient<TRequestMsg, TResponseMsg> Connect<TRequestMsg, TResponseMsg>(
            Func<int, Type> getTypeFromTag,
            string host,
            int port);
    }
}
