using System;
using BRIRETO.ProtoSharp.Serialization;

namespace BRIRETO.Net
{
  /// <summary>A ProtoClient over a connected socket: length-prefixed frames, requests written as top-level messages.</summary>
  public class SocketProtoClient<TOutput, TInput> : ProtoClient<TOutput, TInput>
  {
    public SocketProtoClient(ISocket socket, Func<byte[], TInput> deserialize)
      : base(new ProtoSocket(new PacketSocket(socket)), SerializeMsg<TOutput>.Serialize, deserialize)
    {
    }
  }
}
