/*
 * Turns items into packets and back. A write serializes the item, encrypts the bytes if a crypto
 * provider is set and hands them to PacketSocket as one packet, and a read reverses these steps.
 * Heartbeats are empty packets sent without serialization or encryption, and reads treat an empty
 * packet as no message.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using LanguageExt;

namespace BRIRETO.Net
{
  public class ProtoSocket : IProtoSocket, IDisposable
  {
    private readonly PacketSocket _socket;
    private ICryptoTransform _encryptor;
    private ICryptoTransform _decryptor;

    public ProtoSocket(PacketSocket socket)
    {
      _socket = socket;
    }

    [DebuggerHidden]
    public T Read<T>() where T : class, new()
    {
      var buf = _socket.Read();
      // Empty packets give null here, so a heartbeat never reaches the deserializer.
      return buf == null || buf.Length == 0 ? null : Serializer.Deserialize<T>(Decrypt(buf));
    }

    public Option<string> RemoteEndPointAddress => _socket.RemoteEndPointAddress;

    public Option<EndPoint> RemoteEndPoint => _socket.RemoteEndPoint;

    public bool NoDelay
    {
      set => _socket.NoDelay = value;
    }

    public Option<EndPoint> LocalEndPoint => _socket.LocalEndPoint;

    /// <summary>
    /// Empty packets become None before Decrypt runs, so an item that serializes to zero bytes with
    /// no encryptor set also reads back as None.
    /// </summary>
    public Option<T> Read<T>(Func<byte[], T> deserialize) =>
      Prelude.Optional(_socket.Read()).Where(buf => buf.Length != 0)
        .Map(Decrypt)
        .Map(deserialize);

    public IAsyncResult BeginRead(AsyncCallback callback) => _socket.BeginRead(callback);

    private byte[] Decrypt(byte[] src)
    {
      int len = src.Length;
      return Decrypt(src, ref len);
    }

    private byte[] Decrypt(byte[] src, ref int len)
    {
      // Without SetCryptoProvider the bytes pass through unchanged.
      if (_decryptor == null) return src;
      var reader = new CryptoStream(new MemoryStream(src), _decryptor, CryptoStreamMode.Read);
      var decrypted = new MemoryStream();
      reader.CopyTo(decrypted);
      // Reports the decrypted length, which can differ from the ciphertext length.
      len = (int)decrypted.Length;
      return decrypted.ToArray();
    }

    private byte[] Encrypt(byte[] data)
    {
      if (_encryptor == null) return data;
      var stream = new MemoryStream();
      var writer = new CryptoStream(stream, _encryptor, CryptoStreamMode.Write);
      writer.Write(data, 0, data.Length);
      // FlushFinalBlock writes the final transformed block; without it, trailing bytes would be
      // missing from the output.
      writer.FlushFinalBlock();
      return stream.ToArray();
    }

    public void SetCryptoProvider(SymmetricAlgorithm provider)
    {
      // Both directions come from one provider, so the peer must use the same key and IV; the
      // setting applies to packets written or read after this call.
      _encryptor = provider.CreateEncryptor();
      _decryptor = provider.CreateDecryptor();
    }

    public void Write<T>(T item) => Write(item, Serializer.Serialize);

    public void Write<TOutput>(TOutput item, Func<TOutput, byte[]> serialize) =>
      _socket.Write(Encrypt(serialize(item)));

    public IAsyncResult BeginWrite<T>(T item, AsyncCallback callback) =>
      _socket.BeginWrite(Encrypt(Serializer.Serialize(item)), callback, this);

    public void EndWrite(IAsyncResult ar) => _socket.EndWrite(ar);

    public void Close() => _socket.Close();

    public void Dispose() => _socket.Dispose();

    public IAsyncResult WriteHeartbeatAsync(AsyncCallback callback) => _socket.BeginWrite(new byte[0], callback, this);

    public void WriteHeartbeat() => _socket.Write(new byte[0]);

    public string GetStats() => _socket.GetStats();
  }
}
