/*
 * Receives UDP datagrams on a background thread and hands each one to an optional shared SSQueue
 * and, when the text parses as JSON, to DataEvent subscribers as an SSLogPacket. Construction runs
 * Initialize, which builds the hidden form, loads the port text from an ini file and then calls
 * Connect to start the receive thread. Ready is set only after that, so packets that arrive
 * earlier are queued but raise no event. Connect always disconnects first, then picks the port,
 * then starts a new thread that creates and owns the UdpClient. Closing the window saves the port
 * and hides the form instead of disposing it, so listening continues.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Reflection;

namespace GarvaNor
{
  public partial class SSUdpListener : Form
  {
    #region Fields ************************************************************
    /// <summary>
    /// Starts as the local bind address (any interface, chosen port); because it is passed by ref,
    /// each Receive overwrites it with the sender's address.
    /// </summary>
    IPEndPoint RemoteEndPoint;
    #endregion ***** Fields *****

    #region Properties ********************************************************
    private UdpClient UdpListener { get; set; }
    private SSLogForm Log { get; set; }
    private Thread UdpServerThread { get; set; }

    /// <summary>
    /// Reads the checkbox directly; the designer hides that box, so it keeps its designer state
    /// unless code changes it.
    /// </summary>
    public bool LogFeed { get { return chkLogFeed.Checked; } }
    /// <summary>
    /// Set by Disconnect and read by the receive loop and its catch block; while true, errors
    /// raised by closing the socket are not logged.
    /// </summary>
    private bool Done { get; set; } = false;
    private int Port { get; set; } = 5432;
    /// <summary>
    /// -1 means no override; any positive value takes precedence over the port text box in SetPort.
    /// </summary>
    private int OverridePort { get; set; } = -1;
    private SSQueue Queue { get; set; } = null;
    private bool Ready { get; set; } = false;
    #endregion ***** Properties *****

    #region Events ************************************************************
    /// <summary>
    /// Raised on the receive thread, not the UI thread, so handlers that touch controls must
    /// marshal to the UI thread themselves.
    /// </summary>
    public event EventHandler<SSLogPacket> DataEvent;
    #endregion ***** Events *****

    #region Constructor Formalities *******************************************
    /// <summary>
    /// Only builds the controls; Initialize is not run, so nothing listens until Connect is called.
    /// </summary>
    public SSUdpListener()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Log is assigned before Initialize so that failures inside it can be reported.
    /// </summary>
    public SSUdpListener(SSLogForm ALog)
    {
      try
      {
        Log = ALog;
        Initialize();
      }
      catch (Exception E)
      {
        Log.Exception(MethodBase.GetCurrentMethod(), E);
      }
    }

    public SSUdpListener(int APort, SSLogForm ALog)
    {
      Log = ALog;
      OverridePort = APort;
      Initialize();
    }

    public SSUdpListener(SSQueue AQueue, SSLogForm ALog)
    {
      try
      {
        Log = ALog;
        Queue = AQueue;
        Initialize();
      }
      catch (Exception E)
      {
        Log.Exception(MethodBase.GetCurrentMethod(), E);
      }
    }

    /// <summary>
    /// The override is applied in SetPort and written back to the text box, so it is also what
    /// SaveIni stores when the window closes.
    /// </summary>
    public SSUdpListener(int AOverridePort, SSQueue AQueue, SSLogForm ALog)
    {
      try
      {
        Log = ALog;
        Queue = AQueue;
        OverridePort = AOverridePort;
        Initialize();
      }
      catch (Exception E)
      {
        Log.Exception(MethodBase.GetCurrentMethod(), E);
      }
    }

    /// <summary>
    /// Order matters: the controls must exist before LoadIni writes txtPort, and LoadIni must run
    /// before Connect because SetPort reads that text.
    /// </summary>
    private void Initialize()
    {
      try
      {
        InitializeComponent();
        Visible = false;
        LoadIni();
        Connect();
        Ready = true;
      }
      catch (Exception E)
      {
        Log.Exception(MethodBase.GetCurrentMethod(), E);
      }
    }
    #endregion ***** Constructor Formalities *****

    #region Form Events *******************************************************
    private void SSUdpListener_Load(object sender, EventArgs e)
    {
    }

    private void SSUdp_FormClosing(object sender, FormClosingEventArgs e)
    {
      try
      {
        SaveIni();
        // Short of an application exit, cancelling the close keeps the form and its listener
        // thread alive; the window is only hidden and detached from its owner, so it can be shown
        // again.
        if (e.CloseReason != CloseReason.ApplicationExitCall && e.CloseReason != CloseReason.WindowsShutDown && e.CloseReason != CloseReason.TaskManagerClosing)
        {
          e.Cancel = true;
          Owner = null;
          Visible = false;
        }
      }
      catch (Exception E)
      {
        Log.Exception(MethodBase.GetCurrentMethod(), E);
      }
    }

    private void ConnectButton_Click(object sender, EventArgs e)
    {
      try
      {
        Connect();
      }
      catch (Exception E)
      {
        Log.Exception(MethodBase.GetCurrentMethod(), E);
      }
    }

    private void DisconnectButton_Click(object sender, EventArgs e)
    {
      try
      {
        Disconnect();
      }
      catch (Exception E)
      {
        Log.Exception(MethodBase.GetCurrentMethod(), E);
      }
    }
    #endregion ***** Form Events *****

    #region Methods ***********************************************************
    /// <summary>
    /// Example: with OverridePort 6000 the box shows "6000" and Port becomes 6000; with no override
    /// and text " 7000 ", Port becomes 7000; with text "abc", Convert throws, Port falls back to
    /// 5432 and the finally block writes "5432" back into the box.
    /// </summary>
    private void SetPort()
    {
      try
      {
        try
        {
          if (OverridePort > 0)
          {
            txtPort.Text = OverridePort.ToString();
            Port = OverridePort;
          }
          else
          {
            Port = Convert.ToInt32(txtPort.Text.Trim());
          }
        }
        catch (Exception E)
        {
          Port = 5432;
          Log.Exception(MethodBase.GetCurrentMethod(), E);
        }
      }
      finally
      {
        txtPort.Text = Port.ToString();
      }
    }
    public void Connect()
    {
      try
      {
        // Stopping first keeps a repeated Connect from leaving a second thread bound to a port.
        Disconnect();
        SetPort();
        
        // Done must be cleared before the thread starts, or its loop would exit at once.
        Done = false;
        UdpServerThread = new Thread(UDPListenerThread);
        UdpServerThread.Start();
      }
      catch (Exception E)
      {
        Log.Exception(MethodBase.GetCurrentMethod(), E);
      }
    }

    public void Disconnect()
    {
      try
      {
        // Returns when no thread has been created yet, because then there is nothing to stop.
        if (UdpServerThread == null)
          return;

        // Done is set before the socket is closed, so the exception thrown out of the blocked
        // Receive is not logged.
        Done = true;
        // Closing the socket unblocks the pending Receive, Abort then ends the thread, and Join
        // waits until it has let go of the port.
        if (UdpListener != null)
          UdpListener.Close();
        if (UdpServerThread.IsAlive)
        {
          UdpServerThread.Abort();
          UdpServerThread.Join();
        }
        if (UdpListener != null)
          UdpListener.Close();
        Application.DoEvents();
      }
      catch (Exception E)
      {
        if (!Done)
        {
          Log.Exception(MethodBase.GetCurrentMethod(), E);
        }
      }
    }
    /// <summary>
    /// When no queue was supplied, packets are dropped here without any message.
    /// </summary>
    private void AddToQueue(string APacket)
    {
      try
      {
        if (Queue != null)
        {
          Queue.Enqueue(APacket);
        }
      }
      catch (Exception E)
      {
        Log.Exception(MethodBase.GetCurrentMethod(), E);
      }
    }
    private void SendToLog(string APacket)
    {
      try
      {
      }
      catch (Exception E)
      {
        Log.Exception(MethodBase.GetCurrentMethod(), E);
      }
    }
    /// <summary>
    /// The thread creates and binds the UdpClient itself, so UdpListener is not set until the
    /// thread runs; a failed bind is logged and ends the thread. Datagrams are decoded as ASCII, so
    /// any byte above 127 becomes '?'.
    /// </summary>
    public void UDPListenerThread()
    {
      try
      {
        RemoteEndPoint = new IPEndPoint(IPAddress.Any, Port);
        UdpListener = new UdpClient(RemoteEndPoint);
      }
      catch (Exception E)
      {
        if (!Done)
        {
          Log.Exception(MethodBase.GetCurrentMethod(), E);
        }
        return;
      }
      while (!Done)
      {
        if (UdpServerThread.ThreadState == ThreadState.AbortRequested)
        {
          return;
        }

        try
        {
          var Data = UdpListener.Receive(ref RemoteEndPoint);
          var Packet = Encoding.ASCII.GetString(Data);

          // Every packet reaches the queue, JSON or not; only FireDataEvent filters.
          AddToQueue(Packet);
          SendToLog(Packet);
          FireDataEvent(Packet);
        }
        catch (Exception E)
        {
          // After Disconnect, errors from the closed socket are swallowed; any other error is
          // logged and the loop keeps receiving.
          if (!Done)
          {
            // Log the exception
            Log.Exception(MethodBase.GetCurrentMethod(), E);
          }
        }
      }
    }
    /// <summary>
    /// Only the port text is loaded, with "4455" passed as the default. SSIniFile is asked to save
    /// when the file does not exist yet.
    /// </summary>
    private void LoadIni()
    {
      try
      {
        var IniFilename = SSLibrary.GetFilename("IniFiles", "UDPListener.ini");
        var Ini = new SSIniFile(IniFilename);
        txtPort.Text = Ini.ReadString("Port", "4455");

        if (!File.Exists(IniFilename))
        {
          Ini.SaveFile();
        }
      }
      catch (Exception E)
      {
        Log.Exception(MethodBase.GetCurrentMethod(), E);
      }
    }
    private void SaveIni()
    {
      try
      {
        var IniFilename = SSLibrary.GetFilename("IniFiles", "UDPListener.ini");
        var Ini = new SSIniFile(IniFilename);
        Ini.WriteString("Port", txtPort.Text);
        Ini.SaveFile();
      }
      catch (Exception E)
      {
        Log.Exception(MethodBase.GetCurrentMethod(), E);
      }
    }
    /// <summary>
    /// Null and empty return false before any parsing. Anything JToken.Parse accepts counts as
    /// valid, including a bare number, string or null literal, and any parse error yields false.
    /// </summary>
    private bool ValidJson(string AJsonString)
    {
      bool Result = false;
      try
      {
        if (AJsonString == null)
        {
          return false;
        }
        if (AJsonString == "")
        {
          return false;
        }


        var Token = Newtonsoft.Json.Linq.JToken.Parse(AJsonString);
        if (Token != null)
        {
          Result = true;
        }
      }
      catch
      {
        Result = false;
      }
      return Result;
    }
    /// <summary>
    /// Does nothing until construction has finished and ignores non-JSON. JSON whose shape does not
    /// fit SSLogPacket throws during deserialization and is logged. A JSON null literal
    /// deserializes to null and is passed to handlers as is, and exceptions thrown by handlers are
    /// also caught and logged here.
    /// </summary>
    private void FireDataEvent(string AJsonString)
    {
      try
      {
        if (!Ready)
        {
          return;
        }
        if (!ValidJson(AJsonString))
        {
          return;
        }

        var LogPacket = JsonConvert.DeserializeObject<SSLogPacket>(AJsonString);
        DataEvent?.Invoke(this, LogPacket);
      }
      catch (Exception E)
      {
        if (Log != null)
        {
          Log.Exception(MethodBase.GetCurrentMethod(), E);
        }
      }
    }
    #endregion ***** Methods ******
  }
}
