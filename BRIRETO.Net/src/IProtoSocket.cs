/*
 * Declares the framed message socket that ProtoClient drives: synchronous and Begin/End writes of
 * serialized items, reads that deserialize one packet each, optional symmetric encryption, and
 * empty heartbeat packets with their own write methods.
 */
using System;
using System.Net;
using System.Security.Cryptography;
using LanguageExt;

namespace BRIRETO.Net
{
  public interface IProtoSocket
  {
    Option<string> RemoteEndPointAddress { get; }
    Option<EndPoint> RemoteEndPoint { get; }

    bool NoDelay { set; }
    string GetStats();
    void Write<T>(T item);
    void Write<TOutput>(TOutput item, Func<TOutput, byte[]> serialize);
    IAsyncResult BeginRead(AsyncCallback callback);
    T Read<T>() where T : class, new();
    Option<T> Read<T>(Func<byte[], T> deserialize);
    void Close();
    IAsyncResult BeginWrite<T>(T item, AsyncCallback callback);

    void EndWrite(IAsyncResult ar);

    void Dispose();
    void SetCryptoProvider(SymmetricAlgorithm provider);

    void WriteHeartbeat();

    IAsyncResult WriteHeartbeatAsync(AsyncCallback callback);
  }
}
