/*
 * Abstracts the part of Socket that PacketSocket needs, so framing code can run over GFSocket or
 * another implementation. Send and Receive return the byte count actually moved, which may be less
 * than size; PacketSocket loops on that count and treats zero as a closed connection.
 */
using System;
using System.Net;
using System.Net.Sockets;
using LanguageExt;

namespace BRIRETO.Net
{
  public interface ISocket
  {
    bool NoDelay { set; }
    Option<EndPoint> RemoteEndPoint { get; }
    Option<string> RemoteEndPointAddress { get; }
    Option<EndPoint> LocalEndPoint { get; }
    bool Connected { get; }
    int Available { get; }
    int Send(byte[] buffer, int offset, int size, SocketFlags socketFlags);
    int Receive(byte[] buffer, int offset, int size, SocketFlags socketFlags);
    void Disconnect(bool reuseSocket);
    void Close();
    IAsyncResult BeginSend(byte[] buffer, int offset, int size, SocketFlags socketFlags, AsyncCallback callback,
      object state);

    void EndSend(IAsyncResult asyncResult);

    void BeginReceive(byte[] buffer, int offset, int size, SocketFlags socketFlags, AsyncCallback callback,
      object state);
    int EndReceive(IAsyncResult asyncResult);
  }
}
