/*
 * Adapts a System.Net.Sockets.Socket to the ISocket interface that PacketSocket works against,
 * forwarding each call and property to the wrapped socket. The endpoint properties go through
 * Try.Map, so callers receive an Option instead of reading the socket properties directly.
 */
using System;
using System.Net;
using System.Net.Sockets;
using LanguageExt;

namespace BRIRETO.Net
{
  public class GFSocket : ISocket
  {
    private readonly Socket _socket;

    public GFSocket(Socket socket)
    {
      _socket = socket;
    }

    public bool NoDelay
    {
      set => _socket.NoDelay = value;
    }

    public Option<EndPoint> RemoteEndPoint => Try.Map(() => _socket.RemoteEndPoint);

    /// <summary>
    /// Keeps the endpoint only when it casts to IPEndPoint and yields its address text, so any
    /// other endpoint type gives None.
    /// </summary>
    public Option<string> RemoteEndPointAddress => RemoteEndPoint.Cast<EndPoint, IPEndPoint>().Map(ep => ep.Address.ToString());

    public Option<EndPoint> LocalEndPoint => Try.Map(() => _socket.LocalEndPoint);

    public bool Connected => _socket.Connected;

    public int Available => _socket.Available;

    public int Send(byte[] buffer, int offset, int size, SocketFlags socketFlags) =>
      _socket.Send(buffer, offset, size, socketFlags);

    public int Receive(byte[] buffer, int offset, int size, SocketFlags socketFlags) =>
      _socket.Receive(buffer, offset, size, socketFlags);

    public void Disconnect(bool reuseSocket) => _socket.Disconnect(reuseSocket);

    public void Close() => _socket.Close();

    public IAsyncResult BeginSend(byte[] buffer, int offset, int size, SocketFlags socketFlags, AsyncCallback callback,
      object state)
    {
      return _socket.BeginSend(buffer, offset, size, socketFlags, callback, state);
    }

    public void EndSend(IAsyncResult asyncResult)
    {
      _socket.EndSend(asyncResult);
    }

    /// <summary>
    /// Unlike the Socket method, this drops the returned IAsyncResult; the matching EndReceive gets
    /// it through the callback argument instead, as PacketSocket.OnRead does.
    /// </summary>
    public void BeginReceive(byte[] buffer, int offset, int size, SocketFlags socketFlags, AsyncCallback callback,
      object state)
    {
      _socket.BeginReceive(buffer, offset, size, socketFlags, callback, state);
    }

    public int EndReceive(IAsyncResult asyncResult) => _socket.EndReceive(asyncResult);
  }
}
