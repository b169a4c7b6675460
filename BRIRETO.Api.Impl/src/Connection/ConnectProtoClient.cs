/*
 * Connects a socket and wraps it in a proto client whose decoder turns each received byte array
 * into a TResponseMsg by looking up its type from the message tag.
 */
using System;
using BRIRETO.Net;
using BRIRETO.ProtoSharp;
using BRIRETO.ProtoSharp.Serialization;

namespace BRIRETO.Api.Impl.Connection
{
	class ConnectProtoClient : IConnectProtoClient
	{
		#region IConnectProtoClient Members

		public IProtoClient<TRequestMsg, TResponseMsg> Connect<TRequestMsg, TResponseMsg>(Func<int, Type> getTypeFromTag, string host, int port)
		{
			// This call blocks until the connect succeeds or throws.
			var socket = BeginServerStream.Connect(host, port);

			var protoClient = new SocketProtoClient<TRequestMsg, TResponseMsg>(
				socket,
				bytes =>
				{
					// Each raw frame is parsed as a whole top-level message, with the reader
					// spanning the full array.
					var msg = DeserializeMsg.DeserializeTopMsg<TResponseMsg>(
						getTypeFromTag,
						new MessageReader(true, bytes.Length, bytes)
					);

					return msg;
				}
			);

			return protoClient;
		}

		#endregion
	}

}
