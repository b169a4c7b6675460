/*
 * Exchanges typed messages with one peer over an IProtoSocket. Items are serialized by the
 * supplied function and written while holding a monitor on the socket, and a background thread
 * started by StartSync reads packets, deserializes them and raises NewMessageReceived. Empty
 * packets are heartbeats and only refresh the read time. Read and write errors go to Close, which
 * closes the socket and raises Disconnected. Callers poll CheckIsTimeoutElapsed to detect a peer
 * that has gone silent.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using BRIRETO.Domain.Common.Logging;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Net
{
  public class ProtoClient<TOutput, TInput> : IProtoClient<TOutput, TInput>, IDisposable
  {
    private static readonly TraceSource mySource = new TraceSource(typeof(ProtoClient<TOutput, TInput>).Namespace);
    private readonly Func<byte[], TInput> _deserialize;
    private readonly IProtoSocket _protoSocket;

    private readonly Func<TOutput, byte[]> _serialize;
    /// <summary>
    /// Checked at the start of the write methods and by the read loop; it is set only inside Close,
    /// under the lock.
    /// </summary>
    private volatile bool _closed;

    private DateTime _lastRead = DateTime.UtcNow;
    private DateTime _lastWrite = DateTime.UtcNow;
    private int _rKeepAlive;
    private int _traceLevel;
    private int _wKeepAlive;

    public ProtoClient(IProtoSocket protoSocket, Func<TOutput, byte[]> serialize, Func<byte[], TInput> deserialize)
    {
      _serialize = serialize;
      _deserialize = deserialize;
      _protoSocket = protoSocket;
      // Disables Nagle batching so small messages and heartbeats go out without delay.
      _protoSocket.NoDelay = true;
    }

    public TimeSpan Timeout { get; } = TimeSpan.FromSeconds(300);

    public event Action<TInput> NewMessageReceived;

    public event Action<Exception> Disconnected;

    public Option<string> Host => _protoSocket.RemoteEndPointAddress;

    public string Name => _protoSocket.RemoteEndPoint.ToString();

    public bool IsClosed => _closed;

    public DateTime LastRead => _lastRead;

    public DateTime LastWrite => _lastWrite;

    public override string ToString()
    {
      return Name;
    }

    public string GetStats() => _protoSocket.GetStats();

    public void StartSync()
    {
      // With no remote address ValueUnsafe yields null, so the thread is named just "Reader ".
      StartSync(Host.ValueUnsafe());
    }

    public void StartSync(string name)
    {
      // A background thread does not keep the process alive; it runs until the client is closed.
      var t = new Thread(ReadLoop) { Name = "Reader " + name, IsBackground = true };
      t.Start();
    }

    public void Stop()
    {
      try
      {
        Close(new Exception("app request"));
      }
      catch
      {
      }
    }

    public void WriteSync(TOutput item)
    {
      if (_closed) return;
      try
      {
        Trace(1, "{0} Begin WriteSync\t{1}", Name, item);
        while (true)
        {
          // Every writer takes the monitor on the socket so packets never interleave; this loop
          // waits in one-second slices and retries without limit, tracing each miss.
          if (Monitor.TryEnter(_protoSocket, TimeSpan.FromSeconds(1)))
          {
            try
            {
              _protoSocket.Write(item, _serialize);
              break;
            }
            finally
            {
              Monitor.Exit(_protoSocket);
            }
          }

          Trace(1, "{0} WriteSync locked, retrying\t{1}", Name, item);
        }

        _lastWrite = DateTime.UtcNow;
        Trace(5, "{0} End WriteSync", Name);
      }
      catch (Exception ex)
      {
        Trace(1, "{0} WriteSync {1}", Name, ex);
        Close(ex);
      }
    }

    private void ReadLoop()
    {
      while (!_closed)
        try
        {
          var msg = _protoSocket.Read(_deserialize);
          // A message that arrives after Close is dropped instead of dispatched.
          if (_closed) break;
          _lastRead = DateTime.UtcNow;
          // Some carries a deserialized message for the handler; None comes from an empty
          // heartbeat packet and only bumps the keep-alive counter.
          msg.Match(m =>
            {
              Trace(2, "{0} Read\t{1}", Name, msg);
              try
              {
                // Handler exceptions are logged as fatal but neither close the connection nor stop
                // the loop.
                if (NewMessageReceived != null)
                  NewMessageReceived.Invoke(m);
                else
                  Log.WriteLine("{0} Message {1} discarded", Name, msg);
              }
              catch (Exception ex)
              {
                Log.WriteLine(Severity.Fatal, "{0} Error processing message {1} : {2}", Name, msg, ex);
              }
            },
            () => Trace(10, "{0} Read\t{1}\tKeepAlive", Name, ++_rKeepAlive));
        }
        catch (Exception ex)
        {
          // A read failure closes the client, which sets _closed and ends the loop.
          Close(ex);
        }
    }

    public void Close(string msg)
    {
      Close(new Exception(msg));
    }

    private void Close(Exception ex)
    {
      // The lock makes Close idempotent: only the first caller closes the socket and raises
      // Disconnected, and later calls return at once.
      lock (this)
      {
        if (_closed) return;
        _closed = true;
      }

      Trace(16, "{0} Closing {1}", Name, ex);
      try
      {
        _protoSocket.Close();
      }
      catch
      {
      }

      Disconnected?.Invoke(ex);
    }

    public void WriteAsync(TOutput item)
    {
      BeginWrite(item, EndWrite);
    }

    public void BeginWrite(TOutput item, AsyncCallback callback)
    {
      if (_closed) return;
      try
      {
        Trace(1, "{0} BeginWrite\t{1}", Name, item);
        while (true)
        {
          if (Monitor.TryEnter(_protoSocket, TimeSpan.FromSeconds(1)))
          {
            try
            {
              _protoSocket.BeginWrite(item, callback);
              break;
            }
            finally
            {
              Monitor.Exit(_protoSocket);
            }
          }

          Trace(1, "{0} Write timeout, retrying\t{1}", Name, item);
        }
      }
      catch (Exception ex)
      {
        Trace(1, "{0} BeginWrite {1}", Name, ex);
        Close(ex);
      }
    }

    public void EndWrite(IAsyncResult ar)
    {
      try
      {
        _protoSocket.EndWrite(ar);
        _lastWrite = DateTime.UtcNow;
        Trace(5, "{0} EndWrite\t{1}", Name, ar.CompletedSynchronously);
      }
      catch (Exception ex)
      {
        Trace(5, "{0} OnWrite {1}", Name, ex);
        Close(ex);
      }
    }

    public void Dispose()
    {
      try
      {
        _protoSocket.Dispose();
      }
      catch
      {
      }
    }

    public void SetCryptoProvider(SymmetricAlgorithm alg)
    {
      _protoSocket.SetCryptoProvider(alg);
    }

    public void WriteHeartbeat()
    {
      if (_closed) return;
      try
      {
        Trace(9, "{0} {1} {2}", Name, "WriteHeartbeat", ++_wKeepAlive);
        // Heartbeats wait only 1 ms for the monitor; if another write holds it, the heartbeat is
        // skipped and _lastWrite is left unchanged.
        if (Monitor.TryEnter(_protoSocket, TimeSpan.FromMilliseconds(1)))
        {
          try
          {
            _protoSocket.WriteHeartbeat();
            Trace(13, Name + " End WriteHeartbeat");
          }
          finally
          {
            Monitor.Exit(_protoSocket);
          }

          _lastWrite = DateTime.UtcNow;
        }
        else
        {
          Trace(9, Name + " WriteHeartbeat discarded");
        }
      }
      catch (Exception ex)
      {
        Trace(9, "{0} {1} {2}", Name, "WriteHeartbeat", ex, Name);
        Close(ex);
      }
    }

    public void WriteKeepAlive()
    {
      if (_closed) return;
      try
      {
        Trace(9, "{0} WriteKeepAlive {1}", Name, ++_wKeepAlive);
        if (Monitor.TryEnter(_protoSocket, TimeSpan.FromMilliseconds(1)))
          try
          {
            // Only the send is started under the monitor; completion runs later in
            // OnWriteKeepAlive, outside it.
            _protoSocket.WriteHeartbeatAsync(OnWriteKeepAlive);
          }
          finally
          {
            Monitor.Exit(_protoSocket);
          }
        else
          Trace(9, "{0} WriteKeepAlive discarded", Name, _wKeepAlive);
      }
      catch (Exception ex)
      {
        Trace(9, "{0} WriteKeepAlive {1}", Name, ex);
        Close(ex);
      }
    }

    private void OnWriteKeepAlive(IAsyncResult ar)
    {
      try
      {
        _protoSocket.EndWrite(ar);
        _lastWrite = DateTime.UtcNow;
        Trace(13, "{0} EndWriteKeepAlive\t{1}", Name, ar.CompletedSynchronously);
      }
      catch (Exception ex)
      {
        Trace(13, "{0} OnWriteKeepAlive {1}", Name, ex);
        Close(ex);
      }
    }

    public int TraceLevel
    {
      get => _traceLevel;
      set
      {
        _traceLevel = value;
        // Bit 32 of the level also switches NetFilter, which passes or blocks trace output on a
        // System.Net listener of this source.
        NetFilter.Enabled = (value & 32) > 0;
      }
    }

    private void Trace(int level, string format, params object[] args)
    {
      // Every bit of level must be present in TraceLevel; e.g. with TraceLevel 3, levels 1 and 2
      // are traced, but 5 (bits 1 and 4) and 16 are not.
      if ((level & TraceLevel) != level) return;
      Log.WriteLine(format, args);
      mySource.TraceInformation(format, args);
    }

    public string GetDnsName()
    {
      try
      {
        // Host holds the remote address text; if the lookup fails, the catch returns the error
        // message together with the host.
        return Host.Match(host => Dns.GetHostEntry(host).HostName, () => "Not connected");

      }
      catch (Exception ex)
      {
        return Host + ":" + ex.Message;
      }
    }

    public bool CheckIsTimeoutElapsed()
    {
      return CheckIsTimeoutElapsed(Timeout);
    }

    public bool CheckIsTimeoutElapsed(TimeSpan period)
    {
      if (IsClosed) return false;
      var dt = DateTime.UtcNow - period;
      // Read staleness is checked first; e.g. with a period of 300 s, a last read 301 s ago logs
      // Read Timeout and returns true even if writes are recent.
      if (LastRead < dt)
        Log.WriteLine("{0} Read Timeout", Name);
      else if (LastWrite < dt)
        Log.WriteLine("{0} Write Timeout", Name);
      else
        return false;

      // Both times are reset, so the same timeout is not reported again until another full period
      // passes.
      _lastWrite = _lastRead = DateTime.UtcNow;
      return true;
    }

    public class NetFilter : TraceFilter
    {
      public static bool Enabled;

      static NetFilter()
      {
        try
        {
          // Runs once, when NetFilter is first used (for example by setting TraceLevel), and
          // attaches the filter only if the source has a System.Net listener.
          if (mySource?.Listeners["System.Net"] != null)
            mySource.Listeners["System.Net"].Filter = new NetFilter();
        }
        catch
        {
        }
      }

      public override bool ShouldTrace(TraceEventCache cache, string source, TraceEventType eventType, int id,
        string formatOrMessage, object[] args,
        object data1, object[] data)
      {
        return Enabled;
      }
    }
  }
}
