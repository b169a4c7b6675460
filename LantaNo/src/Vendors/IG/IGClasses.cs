/*
 * Support types for the IG feed: a Lightstreamer connection listener that turns connection
 * callbacks into one connected flag, JSON shapes for an IG price-history response, and a
 * lock-guarded string queue for passing messages between threads. The listener and the queue keep
 * their own state and do not call each other here.
 */
using System.Windows.Forms;

using System;
using System.Collections.Generic;
using System.Linq;

namespace LantaNo.Vendors.IG
  {
  /// <summary>
  /// Connected becomes true on OnConnectionEstablished or OnSessionStarted and false on OnClose,
  /// OnEnd or either OnFailure overload; the warning, data-error and byte-count callbacks leave it
  /// as it is.
  /// </summary>
  class IGConnectionListener : Lightstreamer.DotNet.Client.IConnectionListener
    {
    public const int VOID = -1;
    public const int DISCONNECTED = 0;
    public const int POLLING = 1;
    public const int STREAMING = 2;
    public const int STALLED = 3;
    private bool _connected = false;
    public bool Connected { get { return _connected; } }

    void Lightstreamer.DotNet.Client.IConnectionListener.OnActivityWarning(bool warningOn)
      {
      }

    void Lightstreamer.DotNet.Client.IConnectionListener.OnClose()
      {
      _connected = false;
      }

    void Lightstreamer.DotNet.Client.IConnectionListener.OnConnectionEstablished()
      {
      _connected = true;
      }

    void Lightstreamer.DotNet.Client.IConnectionListener.OnDataError(Lightstreamer.DotNet.Client.PushServerException e)
      {
      }

    void Lightstreamer.DotNet.Client.IConnectionListener.OnEnd(int cause)
      {
      _connected = false;
      }

    void Lightstreamer.DotNet.Client.IConnectionListener.OnFailure(Lightstreamer.DotNet.Client.PushServerException e)
      {
      _connected = false;
      }

    void Lightstreamer.DotNet.Client.IConnectionListener.OnFailure(Lightstreamer.DotNet.Client.PushConnException e)
      {
      _connected = false;
      }

    void Lightstreamer.DotNet.Client.IConnectionListener.OnNewBytes(long bytes)
      {
      }

    void Lightstreamer.DotNet.Client.IConnectionListener.OnSessionStarted(bool isPolling)
      {
      _connected = true;
      }
    }

  public class IGHistoryClass
    {
    /// <summary>
    /// Each price block holds bid and ask as doubles; lastTraded is typed object, so any JSON
    /// value, including null, deserializes without error.
    /// </summary>
    public class OpenPrice
      {
      public double bid {get; set; }
      public double ask { get; set; }
      public object lastTraded { get; set; }
      }

    public class ClosePrice
      {
      public double bid { get; set; }
      public double ask { get; set; }
      public object lastTraded { get; set; }
      }

    public class HighPrice
      {
      public double bid { get; set; }
      public double ask { get; set; }
      public object lastTraded { get; set; }
      }

    public class LowPrice
      {
      public double bid { get; set; }
      public double ask { get; set; }
      public object lastTraded { get; set; }
      }

    /// <summary>
    /// One bar: the four price blocks, the traded volume and the snapshot time, both as raw text
    /// and as a parsed UTC value.
    /// </summary>
    public class Price
      {
      public string snapshotTime { get; set; }
      public DateTime snapshotTimeUTC { get; set; }
      public OpenPrice openPrice { get; set; }
      public ClosePrice closePrice { get; set; }
      public HighPrice highPrice { get; set; }
      public LowPrice lowPrice { get; set; }
      public int lastTradedVolume { get; set; }
      }

    public class Allowance
      {
      public int remainingAllowance { get; set; }
      public int totalAllowance { get; set; }
      public int allowanceExpiry { get; set; }
      }

    public class PageData
      {
      public int pageSize { get; set; }
      public int pageNumber { get; set; }
      public int totalPages { get; set; }
      }

    public class Metadata
      {
      public Allowance allowance { get; set; }
      public int size { get; set; }
      public PageData pageData { get; set; }
      }

    public class HistoryClass
      {
      public IList<Price> prices { get; set; }
      public string instrumentType { get; set; }
      public Metadata metadata { get; set; }
      }
    }

  /// <summary>
  /// FIFO queue of strings where every operation takes the same lock, so producers and consumers on
  /// different threads can share it.
  /// </summary>
  public class IGQueue
    {
    private string _name;
    private object _queueLock = new object();
    private Queue<string> _queue = new Queue<string>();
    public IGQueue(string AName)
      {
      _name = AName;
      }

    public void enqueue(string AMessage)
      {
      lock (_queueLock)
        {
        _queue.Enqueue(AMessage);
        }
      }

    /// <summary>
    /// Returns the oldest message, or an empty string when the queue is empty, so an enqueued empty
    /// string cannot be told apart from no message.
    /// </summary>
    public string dequeue()
      {
      string _message = "";
      lock (_queueLock)
        {
        try
          {
          if (_queue.Count > 0)
            _message = _queue.Dequeue();
          }
        catch
          {
          }
        }
      return _message;
      }

    public int Count()
      {
      int _count = 0;
      lock (_queueLock)
        {
        _count = _queue.Count;
        }
      return _count;
      }

    /// <summary>
    /// Takes a snapshot in FIFO order and clears the queue under one lock, so no message enqueued
    /// meanwhile is lost or returned twice; an empty queue yields an empty array.
    /// </summary>
    public string[] GetAll()
      {
      string[] _messageList = new string[0];
      lock (_queueLock)
        {
        try
          {
          if (_queue.Count>0)
            {
            _messageList = _queue.ToArray();
            _queue.Clear();
            }
          }
        catch
          {
          }
        }
      return _messageList;
      }
    }
  }
