/*
 * Adapter that connects the program to a Matrix streaming server and forwards quote updates to the
 * shared feed queue. Connect reads host, port and credentials from the key list, creates a session
 * and a client bound to the caller's synchronization context, hooks the client events and connects
 * to "tcp=host:port". Disconnect unhooks those events and drops both objects. Connection events
 * drive the shared state object, and Subscribe works only in the Connected state. The last
 * dot-separated segment of each update's subscription becomes the symbol, and its fields are
 * mapped into a data packet. History requests are handed to the BarChart history class.
 */
using Matrix;

using GarvaNor;
using LantaNo.Vendors.BarChart;

using System;
using System.Text;

using static Matrix.Client;

using ClientError = Matrix.ClientError;
using ClientErrorHandler = Matrix.ClientErrorHandler;
using ClientUpdate = Matrix.ClientUpdate;
using ClientUpdateHandler = Matrix.ClientUpdateHandler;

namespace LantaNo.Vendors.MatrixEx
  {
  public class SSMatrixExClass : IVendorInterface, IDisposable
    {
    private Matrix.Client _listener;
    private ClientSession _session;
    private SSQueue _queueFeed = null;
    private SSQueue _queueSoftware = null;
    private SSStateClass _state = null;

    private void _listener_Error(Client sender, Matrix.ClientError error)
      {
      try
        {
        MainForm.Log.Error(System.Reflection.MethodBase.GetCurrentMethod(), "Not implemented yet.");
        }
      catch (Exception ex)
        {
        MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
        }
      }
    public SSEnums.Vendors Vendor { get; private set; } = SSEnums.Vendors.Matrix;

    /// <summary>
    /// The state moves to NotReady and then straight to Ready, so a new instance is ready for
    /// Connect.
    /// </summary>
    public SSMatrixExClass()
      {
      _queueFeed = MainForm.QueueFeed;
      _queueSoftware = MainForm.QueueSoftware;
      _state = new SSStateClass(SSEnums.Vendors.Matrix, _queueFeed);
      _state.Set(SSEnums.ConnectionState.NotReady);
      _state.Set(SSEnums.ConnectionState.Ready);
      }

    public void Dispose()
      {
      Disconnect();
      }


    public void Connect(string[] AList)
      {
      // Repeated calls while connecting or connected do nothing; a session left from an earlier
      // attempt is torn down first.
      if ((_state.State == SSEnums.ConnectionState.Connecting) || (_state.State == SSEnums.ConnectionState.Connected))
        {
        return;
        }
      if (_session != null)
        Disconnect();
      _state.Set(SSEnums.ConnectionState.Connecting);

      try
        {
        string port = SSLibrary.GetValue("port", AList).Trim();
        string host = SSLibrary.GetValue("host", AList).Trim();
        string username = SSLibrary.GetValue("username", AList).Trim();
        string password = SSLibrary.GetValue("password", AList).Trim();

        _session = new ClientSession();
        _listener = new Matrix.Client(System.Threading.SynchronizationContext.Current);
        
        _session.AutoReconnect = true;

        _listener.Error += new ClientErrorHandler(_listener_Error);
        _listener.Update += new ClientUpdateHandler(_listener_Update);
        _listener.Connect += new ClientEventHandler(_listener_Connect);
        _listener.Disconnect += new ClientDisconnectHandler(_listener_Disconnect);
        _listener.Reconnect += new ClientEventHandler(_listener_Reconnect);

        _listener.SetClientSession(_session);
        
        string url = string.Format("tcp={0}:{1}", host, port);
        _session.Connect(url, username, password, default(Matrix.SecurityType));
        }
      catch (Exception ex)
        {
        MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
        // A failure part way through is undone by Disconnect, which still runs because the state
        // is already Connecting.
        Disconnect();
        }
      }

    public void Disconnect()
      {
      // Returns early only when idle with no session, so a half-built session from a failed
      // Connect is still torn down.
      if ((_state.State != SSEnums.ConnectionState.Connecting) && (_state.State != SSEnums.ConnectionState.Connected) && (_session == null))
        return;

      _state.Set(SSEnums.ConnectionState.Disconnecting);
      if (_session != null)
        _session.Disconnect();

      if (_listener != null)
        {
        // Removing with new delegate instances works because delegates compare equal when they
        // wrap the same method on the same object.
        _listener.Error -= new ClientErrorHandler(_listener_Error);
        _listener.Update -= new ClientUpdateHandler(_listener_Update);
        _listener.Connect -= new ClientEventHandler(_listener_Connect);
        _listener.Disconnect -= new ClientDisconnectHandler(_listener_Disconnect);
        _listener.Reconnect -= new ClientEventHandler(_listener_Reconnect);
        }

      _listener = null;
      _session = null;

      _state.Set(SSEnums.ConnectionState.Disconnected);
      }

    public void Subscribe(string ASymbol)
      {
      // Requests made before the Connected event are dropped rather than kept for later.
      if (_state.State != SSEnums.ConnectionState.Connected)
        return;

      _listener.Subscribe(2, ASymbol, true);
      }

    public void Unsubscribe(string ASymbol)
      {
      }

    public void RequestHistory(string[] AList)
      {
      try
        {
        // History comes from BarChart rather than Matrix; the history object downloads and writes
        // its file synchronously on the calling thread.
        SSBarChartHistoryClass _history = new SSBarChartHistoryClass(AList, _queueFeed);
        _history.RequestHistory();
        }
      catch (Exception ex)
        {
        MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
        }
      }

    /// <summary>
    /// Both states are set so that observers see the reconnect and then the return to Connected.
    /// </summary>
    private void _listener_Reconnect(Client sender)
      {
      _state.Set(SSEnums.ConnectionState.Reconnected);
      _state.Set(SSEnums.ConnectionState.Connected);
      }

    private void _listener_Disconnect(Client sender, ClientDisconnectReason reason)
      {
      _state.Set(SSEnums.ConnectionState.Disconnected);
      _state.Set(SSEnums.ConnectionState.Disconnected);
      }

    private void _listener_Connect(Client sender)
      {
      _state.Set(SSEnums.ConnectionState.Connected);
      }

    public string Status()
      {
      // Any state other than Connected, including Connecting, is reported as Disconnected.
      return (_state.State == SSEnums.ConnectionState.Connected) ? "Connected" : "Disconnected";
      }

    public void LogIt(string ASender, string AMessage)
      {
      SSMessageClass _msg = new SSMessageClass();
      _msg.Feed = SSEnums.Vendors.Matrix.ToString();
      _msg.Type = SSEnums.DataPacketType.Log.ToString();
      _msg.Message = AMessage;
      // Sent to the feed queue as JSON and also written to the application log with the sender.
      _queueFeed.Enqueue(_msg.ToString(SSEnums.ToStringType.Json));

      MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), AMessage, ASender);
      }

    private void ParseData(string ASymbol, Blob AMsg, ref SSDataClass AData)
      {
      AData.Symbol = ASymbol;
      AData.Type = SSEnums.DataPacketType.Feed.ToString();
      AData.Feed = SSEnums.Vendors.Matrix.ToString();

      // Each field is matched by its description, which may be a numeric code or a name, so "2"
      // and "B1" both set Bid; "7" has no named alias. Unknown descriptions are ignored, and
      // fields that are not present leave the packet's defaults.
      for (int i = 0; i < AMsg.FieldCount; i++)
        {
        switch (AMsg.GetFieldDescription(i))
          {
          case "2":
          case "B1":
            AData.Bid = AMsg.GetDouble(i);
            break;
          case "3":
          case "A1":
            AData.Ask = AMsg.GetDouble(i);
            break;
          case "4":
          case "last":
            AData.Last = AMsg.GetDouble(i);
            break;
          case "5":
          case "BS1":
            AData.BidSize = AMsg.GetInt(i);
            break;
          case "6":
          case "AS1":
            AData.AskSize = AMsg.GetInt(i);
            break;
          case "7":
            AData.LastSize = AMsg.GetInt(i);
            break;
          case "8":
          case "open":
            AData.Open = AMsg.GetDouble(i);
            break;
          case "9":
          case "high":
            AData.High = AMsg.GetDouble(i);
            break;
          case "10":
          case "low":
            AData.Low = AMsg.GetDouble(i);
            break;
          case "11":
          case "close":
            AData.Close = AMsg.GetDouble(i);
            break;
          case "12":
          case "qty":
            AData.Volume = AMsg.GetInt(i);
            break;
          case "19":
          case "description":
            AData.Description = AMsg.GetString(i);
            break;
          }
        }
      }

    /// <summary>
    /// Returns the text after the last dot, so "X.Y.ABC" gives "ABC"; a subscription with no dot
    /// gives an empty string.
    /// </summary>
    private string GetSymbol(string ASubscription)
      {
      string _symbol = "";

      string[] _parts = ASubscription.Split('.');
      int _cnt = _parts.Length-1;
      if (_cnt > 0)
        {
        _symbol = _parts[_cnt];
        }

      return _symbol;
      }

    private void _listener_Update(Client sender, ClientUpdate update)
      {
      string _symbol = GetSymbol(update.Subscription);
      // Updates whose subscription has no dot cannot be given a symbol and are dropped.
      if (_symbol.Length == 0)
        {
        return;
        }

      SSDataClass _data = new SSDataClass();
      ParseData(_symbol, update.Update, ref _data);
      _queueFeed.Enqueue(_data.ToString());
      }

    public void Login(string[] AList)
      {
      
      }

    public void Save(string[] AList)
      {

      }

    public void TimerUpdate()
      {
      }

    public void GetQuotes()
      {
      
      }

    }
  }
