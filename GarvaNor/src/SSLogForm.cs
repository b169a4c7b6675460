/*
 * Turns each log call into one line of text and also into an SSLogPacket. The packet always goes
 * out as JSON through the optional SSUdpClient and is raised on LogEvent, while the text reaches
 * the window only when the Enabled box is ticked. Every public severity method funnels into Add
 * with a MethodBase that supplies the sender name, and each swallows any error, so logging never
 * throws into the caller. The form hides itself instead of closing (short of an application
 * exit), so one instance serves for the program's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace GarvaNor
{
  public partial class SSLogForm : Form
  {
    #region Fields ************************************************************
    /// <summary>
    /// Exposes the designer's text box under this name.
    /// </summary>
    public TextBox LogTexBox { get { return LogTextBox; } }
    #endregion ***** Fields *****

    #region Properties ********************************************************
    /// <summary>
    /// Set only by a constructor; when null, packets are not forwarded over UDP.
    /// </summary>
    public SSUdpClient Client { get; private set; } = null;
    public string ApplicationName { get; private set; } = string.Empty;
    #endregion ***** Properties *****

    #region Events ************************************************************
    public event EventHandler<SSLogPacket> LogEvent;
    /// <summary>
    /// Has the same signature as AppendText, so appends can be marshalled to the UI thread with
    /// Invoke.
    /// </summary>
    private delegate void AppendTextHandler(string AText);
    #endregion ***** Events *****

    #region Constructor Formalities *******************************************
    public SSLogForm()
    {
      try
      {
        Initialize();
      }
      catch
      {
      }
    }
    public SSLogForm(string AProgramName)
    {
      try
      {
        ApplicationName = AProgramName;
        Initialize();
      }
      catch
      {
      }
    }
    public SSLogForm(string AProgramName, SSUdpClient AClient)
    {
      try
      {
        Client = AClient;
        ApplicationName = AProgramName;
        Initialize();
      }
      catch
      {
      }
    }
    #endregion ***** Constructor Formalities *****

    #region Form Events *******************************************************
    /// <summary>
    /// Double-clicking clears only the displayed text; no packets or events are affected.
    /// </summary>
    private void LogTextBox_DoubleClick(object sender, EventArgs e)
    {
      try
      {
        LogTextBox.Clear();
      }
      catch
      {
      }
    }
    private void Initialize()
    {
      try
      {
        InitializeComponent();
        LogTextBox.Visible = true;
      }
      catch
      {
      }
    }
    private void SSLog_Load(object sender, EventArgs e)
    {
      Text = "Log: " + ApplicationName;
    }
    private void SSLog_FormClosing(object sender, FormClosingEventArgs e)
    {
      try
      {
        try
        {
          // Closing turns Enabled back on, so text keeps accumulating while the window is hidden.
          chkEnabled.Checked = true;
        }
        catch
        {
        }
      }
      finally
      {

        if (e.CloseReason != CloseReason.ApplicationExitCall && e.CloseReason != CloseReason.WindowsShutDown && e.CloseReason != CloseReason.TaskManagerClosing)
        {
          e.Cancel = true;
          Owner = null;
          Visible = false;
        }
      }
    }
    #endregion ***** Form Events *****

    #region Methods ***********************************************************
    /// <summary>
    /// Json.NET serializes the packet; serialization and send failures are both swallowed so
    /// logging cannot fail the caller.
    /// </summary>
    private void SendToLogServer(SSLogPacket APacket)
    {
      try
      {
        if (Client == null)
        {
          return;
        }

        var Packet = JsonConvert.SerializeObject(APacket);
        Client.Send(Packet);
      }
      catch
      {
      }
    }
    /// <summary>
    /// Exceptions thrown by subscribers are swallowed here.
    /// </summary>
    private void FireLogEvent(SSLogPacket APacket)
    {
      try
      {
        LogEvent?.Invoke(this, APacket);
      }
      catch
      {
      }
    }
    /// <summary>
    /// A null message or method is dropped with no output. Example: Info from method Foo of class
    /// App.Main, tag "net", message "up" gives "&lt;time&gt; [Info] App.Main.Foo: net -- up" plus a
    /// newline, where the time has four fractional-second digits.
    /// </summary>
    private void Add(SSLibrary.LogType AType, MethodBase AMethod, string AMsg, string ATag = "")
    {
      if (AMsg == null)
      {
        return;
      }
      if (AMethod == null)
      {
        return;
      }

      string Col;
      string S;
      var T = DateTime.Now;
      var MethodName = AMethod.Name;
      var Sender = AMethod.DeclaringType.FullName;

      Sender = Sender + '.' + MethodName;
      var FormattedDate = T.ToString("yyyy-MM-dd HH:mm:ss.ffff");

      Col = string.Format("{0}", AType);
      S = FormattedDate + " [" + Col + "] " + Sender + ": " + ATag + " -- " + AMsg + Environment.NewLine;

      if (MethodName.IndexOf('.') == 0)
      {
        MethodName = MethodName.Remove(0, 1);
      }

      // NUL characters are replaced with spaces only in the packet message, which is then stored
      // as ASCII bytes; the display line S was built from the text as it came in.
      AMsg = AMsg.Replace('\0',' ');
      var LogPacket = new SSLogPacket
      {
        Time = T,
        Type = AType,
        Sender = Sender,
        Message = Encoding.ASCII.GetBytes(AMsg),
        Application = ApplicationName,
        Tag = ATag
      };

      // Forwarding and the event happen before the Enabled check, so unticking Enabled hides text
      // from the window but not from UDP targets or LogEvent subscribers.
      SendToLogServer(LogPacket);
      FireLogEvent(LogPacket);

      try
      {
        if (chkEnabled.Checked == false)
        {
          return;
        }
        // From another thread the line is appended through Invoke, which waits for the UI thread;
        // both paths trim the box, but only the UI-thread path below makes it visible again.
        if (LogTextBox.InvokeRequired)
        {
          LogTextBox.Invoke(new AppendTextHandler(AText =>
          {
            if (LogTextBox.Lines.Length > 5000)
            {
              LogTextBox.Clear();
            }
            LogTextBox.AppendText(AText);
          }), S);
        }
        else
        {
          // Once the box holds more than 5000 lines it is emptied entirely, not trimmed, so memory
          // stays bounded.
          if (LogTextBox.Lines.Length > 5000)
          {
            LogTextBox.Clear();
          }
          if (!LogTextBox.Visible)
          {
            LogTextBox.Visible = true;
          }
          LogTextBox.AppendText(S);
        }
      }
      catch (Exception E)
      {
        var Temp = E.Message;
      }
    }
    /// <summary>
    /// Writes two entries, the message and then the stack trace, using "No Trace" for an exception
    /// that was never thrown; a null exception writes nothing.
    /// </summary>
    public void Exception(MethodBase AMethod, Exception AException, string ATag = "")
    {
      try
      {
        if (AException != null)
        {
          Add(SSLibrary.LogType.Exception, AMethod, AException.Message, ATag);
          Add(SSLibrary.LogType.StackTrace, AMethod, AException.StackTrace ?? "No Trace", ATag);
        }
      }
      catch
      {
      }
    }
    /// <summary>
    /// Each severity wrapper only selects the LogType passed to Add.
    /// </summary>
    public void Custom(MethodBase AMethod, string AMessage, string ATag = "")
    {
      try
      {
        Add(SSLibrary.LogType.Custom, AMethod, AMessage, ATag);
      }
      catch
      {
      }
    }
    public void Debug(MethodBase AMethod, string AMessage, string ATag = "")
    {
      try
      {
        Add(SSLibrary.LogType.Debug, AMethod, AMessage, ATag);
      }
      catch
      {
      }
    }
    public void Fatal(MethodBase AMethod, string AMessage, string ATag = "")
    {
      try
      {
        Add(SSLibrary.LogType.Fatal, AMethod, AMessage, ATag);
      }
      catch
      {
      }
    }
    public void Error(MethodBase AMethod, string AMessage, string ATag = "")
    {
      try
      {
        Add(SSLibrary.LogType.Error, AMethod, AMessage, ATag);
      }
      catch
      {
      }
    }
    public void Trace(MethodBase AMethod, string AMessage, string ATag = "")
    {
      try
      {
        Add(SSLibrary.LogType.Trace, AMethod, AMessage, ATag);
      }
      catch
      {
      }
    }
    public void Warn(MethodBase AMethod, string AMessage, string ATag = "")
    {
      try
      {
        Add(SSLibrary.LogType.Warn, AMethod, AMessage, ATag);
      }
      catch
      {
      }
    }
    public void Info(MethodBase AMethod, string AMessage, string ATag = "")
    {
      try
      {
        Add(SSLibrary.LogType.Info, AMethod, AMessage, ATag);
      }
      catch
      {
      }
    }
    #endregion ***** Methods ******
  }
}
