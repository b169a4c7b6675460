/*
 * Frames byte arrays as packets over an ISocket, each one a four-byte Int32 length followed by
 * that many bytes, in blocking (Write, Read) and Begin/End forms. The asynchronous read first
 * fills a four-byte length buffer, then swaps in a buffer of the announced size and fills that.
 * The private AsyncResult carries the buffer, position and next step between socket callbacks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LanguageExt;

namespace BRIRETO.Net
{
  public class PacketSocket : IDisposable
  {
    /// <summary>
    /// Upper bound on bytes passed to a single Send or Receive call; larger packets go out or come
    /// in over several calls.
    /// </summary>
    private const int MaxBuf = 65536;
    /// <summary>
    /// Largest accepted packet length, 256 MiB; a prefix above it or below zero is rejected as
    /// invalid rather than allocated.
    /// </summary>
    private const int MaxLen = 256 * 1024 * 1024;
    private readonly byte[] _lenbuf = new byte[4];
    private readonly ISocket _socket;
    private byte[] _packet;
    private long _inCount;
    private long _outCount;

    public PacketSocket(ISocket socket)
    {
      _socket = socket;
    }

    public Option<EndPoint> LocalEndPoint => _socket.LocalEndPoint;

    public Option<EndPoint> RemoteEndPoint => _socket.RemoteEndPoint;

    public Option<string> RemoteEndPointAddress => _socket.RemoteEndPointAddress;

    public bool NoDelay
    {
      set => _socket.NoDelay = value;
    }

    public void Write(byte[] buffer)
    {
      WriteLen(AddLength(buffer));
    }

    private byte[] AddLength(byte[] packet)
    {
      // BinaryWriter writes the length as a little-endian Int32, then the payload follows; e.g. a
      // 3-byte packet becomes 7 bytes: 03 00 00 00 and then the data.
      var ms = new MemoryStream(packet.Length + 4);
      var bw = new BinaryWriter(ms);
      bw.Write(packet.Length);
      bw.Write(packet, 0, packet.Length);
      var buf = ms.ToArray();
      ms.Dispose();
      return buf;
    }

    public void WriteLen(byte[] buf)
    {
      var pos = 0;
      while (pos < buf.Length)
      {
        // Send may move fewer bytes than asked, so the loop advances by what was actually sent; a
        // return of zero is treated as a closed connection.
        var txd = _socket.Send(buf, pos, Math.Min(MaxBuf, buf.Length - pos), SocketFlags.None);
        if (txd == 0) throw new IOException("Disconnected");
        pos += txd;
      }

      _outCount++;
    }

    [DebuggerHidden]
    public byte[] Read()
    {
      ReadLen(_lenbuf, 4);
      var packetLen = BitConverter.ToInt32(_lenbuf, 0);
      if (packetLen > MaxLen || packetLen < 0) throw new IOException("Invalid packet length");
      _packet = new byte[packetLen];
      ReadLen(_packet, packetLen);
      _inCount++;
      return _packet;
    }

    [DebuggerHidden]
    private void ReadLen(byte[] buf, int length)
    {
      var pos = 0;
      while (pos < length)
      {
        var rxd = _socket.Receive(buf, pos, Math.Min(MaxBuf, length - pos), SocketFlags.None);
        if (rxd == 0) throw new IOException("Disconnected");
        pos += rxd;
      }
    }

    internal void Close()
    {
      try
      {
        if (_socket.Connected) _socket.Disconnect(false);
        _socket.Close();
      }
      catch
      {
      }
    }

    public string GetStats()
    {
      return $"Rcv: {_inCount / 1024.0:#,0.0}K\tWrt: {_outCount / 1024.0:#,0.0}K";
    }

    public override string ToString()
    {
      try
      {
        return _socket.RemoteEndPoint.ToString();
      }
      catch (Exception ex)
      {
        return ex.Message;
      }
    }

    public IAsyncResult BeginWrite(byte[] buf, AsyncCallback callback, object state)
    {
      var packet = AddLength(buf);
      return _socket.BeginSend(packet, 0, packet.Length, SocketFlags.None, callback, state);
    }

    public void EndWrite(IAsyncResult ar)
    {
      _socket.EndSend(ar);
      _outCount++;
    }

    internal IAsyncResult BeginRead(AsyncCallback callback)
    {
      // Starts in the length phase, with a four-byte buffer and OnLenRead as the step to run once
      // that buffer is full.
      var ar = new AsyncResult {Callback = callback, Buffer = new byte[4], BufPos = 0, InternalCallback = OnLenRead};
      DoRead(ar);
      return ar;
    }

    private void OnLenRead(IAsyncResult ar)
    {
      var a = (AsyncResult) ar;
      var length = BitConverter.ToInt32(a.Buffer, 0);
      if (length > MaxLen || length < 0)
      {
        a.Exception = new IOException("Invalid packet length");
        a.Complete();
        return;
      }

      // A zero length completes at once with an empty buffer because there are no body bytes to
      // receive; ProtoSocket writes its heartbeats this way.
      if (length == 0)
      {
        a.Buffer = new byte[length];
        a.BufPos = 0;
        a.Complete();
        return;
      }

      a.Buffer = new byte[length];
      a.BufPos = 0;
      a.InternalCallback = OnPacketRead;
      DoRead(a);
    }

    private void OnPacketRead(IAsyncResult ar)
    {
      var a = (AsyncResult) ar;
      a.Complete();
    }

    private void DoRead(AsyncResult ar)
    {
      try
      {
        // Passes the AsyncResult as socket state so OnRead can recover it; a synchronous failure
        // here is reported through the same completion path.
        _socket.BeginReceive(ar.Buffer, ar.BufPos, Math.Min(ar.Buffer.Length - ar.BufPos, MaxBuf), SocketFlags.None,
          OnRead, ar);
      }
      catch (Exception ex)
      {
        ar.Exception = ex;
        ar.Complete();
      }
    }

    private void OnRead(IAsyncResult ar)
    {
      var a = ar.AsyncState as AsyncResult;
      try
      {
        var bytesRead = _socket.EndReceive(ar);
        if (bytesRead == 0)
        {
          a.Exception = new IOException("Disconnected");
          a.Complete();
          return;
        }

        a.BufPos += bytesRead;
        // Keeps reissuing receives until the current buffer is full, then runs the phase step;
        // e.g. a 100000-byte body takes at least two receives, the first capped at 65536.
        if (a.BufPos < a.Buffer.Length)
          DoRead(a);
        else
          a.InternalCallback(a);
      }
      catch (Exception ex)
      {
        a.Exception = ex;
        a.Complete();
      }
    }

    public byte[] EndRead(IAsyncResult ar)
    {
      var a = (AsyncResult) ar;
      // Rethrows the error captured in any callback, so the caller sees a receive failure or an
      // invalid length here.
      if (a.Exception != null) throw a.Exception;
      return a.Buffer;
    }

    public void Dispose()
    {
    }

    private class AsyncResult : IAsyncResult, IDisposable
    {
      private volatile bool _completed;

      public Exception Exception;
      public byte[] Buffer;
      public int BufPos;
      public AsyncCallback Callback;
      public AsyncCallback InternalCallback;

      public object AsyncState => null;

      public WaitHandle AsyncWaitHandle => null;

      private bool _sync = true;

      public bool CompletedSynchronously
      {
        get => _sync;
        // Once set to false, this stays false.
        set => _sync &= value;
      }

      public bool IsCompleted => _completed;

      public void Complete()
      {
        // The guard makes completion run the user callback at most once per AsyncResult.
        if (_completed) return;
        _completed = true;
        Callback(this);
        Callback = null;
      }

      public void Dispose()
      {
      }
    }
  }
}
