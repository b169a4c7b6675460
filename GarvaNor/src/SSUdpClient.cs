/*
 * Keeps a list of UDP targets, each stored as a "host:port:name" line in a list box, and sends
 * every packet to each target through one shared UdpClient. Initialize must run before Send
 * because it creates that client. Strings are sent as UTF-8, and the byte total counts once per
 * target, so one 100-byte packet to three targets adds 300. Disconnect only sets a flag that turns
 * later sends into no-ops, and the form hides instead of closing.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;

using System.Net.Sockets;

namespace GarvaNor
{
  public partial class SSUdpClient : Form
  {
    #region Properties ********************************************************
    public ulong ByteCount { get { return _byteCount; } }
    #endregion ***** Properties *****

    #region Fields ************************************************************
    /// <summary>
    /// Volatile because Send may run on other threads while Disconnect sets it.
    /// </summary>
    volatile bool _done = false; 
    UdpClient _udpClient = null;
    ulong     _byteCount = 0;      // Running count of all byted sent
    readonly object _byteCountLock = new object();
    #endregion ***** Fields *****

    #region Constructor Formalities *******************************************
    public SSUdpClient()
    {
      InitializeComponent();
    }
    #endregion ***** Constructor Formalities *****

    #region Methods ***********************************************************
    public void Initialize()
    {
      LoadIni();

      _udpClient = new UdpClient();
    }
    private void LoadIni()
    {
    }
    private void SaveIni()
    {
    }
    /// <summary>
    /// Matches on host and port only, ignoring the name, and returns the last matching index or -1.
    /// Entries that fail to split still advance the index. Example: items "a:1:x" and "b:2:y"
    /// searched with ("b","2") give 1.
    /// </summary>
    private int ConnectionIndex(string AAddress, string APort)
    {
      var Index = -1;
      var Match = -1;
      foreach (var Item in lstConnections.Items)
      {
        try
        {
          Index++;
          var Components = Item.ToString().Split(':');
          var Address = Components[0];
          var Port = Components[1];
          if (Address != AAddress)
          {
            continue;
          }
          if (Port != APort)
          {
            continue;
          }
          Match = Index;
        }
        catch
        {
        }
      }
      return Match;
    }
    /// <summary>
    /// Adding "b:2:z" replaces "b:2:y" in place, which renames the target instead of duplicating
    /// it; input without a colon throws on Parts[1] and is ignored.
    /// </summary>
    private void AddResaveConnection(string AConnection)
    {
      try
      {
        var Parts = AConnection.Split(':');
        var AAddress = Parts[0];
        var APort = Parts[1];
        var i = ConnectionIndex(AAddress, APort);
        if (i < 0)
          lstConnections.Items.Add(AConnection);
        else
        {
          lstConnections.Items[i] = AConnection;
        }
      }
      catch
      {
      }
    }
    public void AddResave(string AHost, string APort, string AName)
    {
      // Don't allow a port of 0
      if (APort == "0")
      {
        return;
      }

      // The stored entry is later split on ':' with the host first, the port second and the name
      // third.
      var C = string.Format("{0}:{1}:{2}", AHost, APort, AName);
      AddResaveConnection(C);
      SaveIni();
    }
    private void ButtonAdd_Click(object sender, EventArgs e)
    {
      AddResave(edtAddress.Text, edtPort.Text, edtName.Text);
    }
    private void DeleteConnection()
    {
      if (lstConnections.SelectedIndex < 0)
        return;
      lstConnections.Items.RemoveAt(lstConnections.SelectedIndex);
    }
    private void ButtonDelete_Click(object sender, EventArgs e)
    {
      DeleteConnection();
      SaveIni();
    }
    private void FXUdp_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (e.CloseReason != CloseReason.ApplicationExitCall && e.CloseReason != CloseReason.WindowsShutDown && e.CloseReason != CloseReason.TaskManagerClosing)
      {
        e.Cancel = true;
        Owner = null;
        Visible = false;
      }
    }
    /// <summary>
    /// Each target is parsed from its list entry on every call. _done is checked before the loop
    /// and between targets, so Disconnect can stop a send partway through. A failure for one target
    /// is traced and the loop moves on.
    /// </summary>
    public void Send(byte[] APacket)
    {
      if (_done)
        return;

      foreach (var Item in lstConnections.Items)
      {
        if (_done)
        {
          break;
        }

        try
        {
          var Components = Item.ToString().Split(':');
          var Host = Components[0];
          var Port = Convert.ToInt32(Components[1]);
          if (Port <= 0) continue;

          _udpClient.Send(APacket, APacket.Length, Host, Port);
          lock (_byteCountLock)
          {
            _byteCount += (uint)APacket.Length;
          }
        }
        catch (Exception E)
        {
          Trace.Write("UDP::Send Exception: ", E.Message);
        }
      }
    }
    /// <summary>
    /// Encoded as UTF-8 and sent to every target through the byte overload.
    /// </summary>
    public void Send(string APacket)
    {
      var L = Encoding.UTF8.GetBytes(APacket);
      Send(L);
    }

    /// <summary>
    /// The edit boxes are cleared first; the try block then fills them from the address, port and
    /// name parts of the selected entry, and an entry with fewer parts leaves the remaining boxes
    /// empty.
    /// </summary>
    private void ListConnections_SelectedIndexChanged(object sender, EventArgs e)
    {
      edtAddress.Clear();
      edtPort.Clear();
      edtName.Clear();

      try
      {
        var I = lstConnections.SelectedItem.ToString();
        var Parts = I.Split(':');
        edtAddress.Text = Parts[0];
        edtPort.Text    = Parts[1];
        edtName.Text    = Parts[2];
      }
      catch
      {
      }
    }
    /// <summary>
    /// Only the flag is set; the UdpClient stays open and there is no call that clears the flag
    /// again.
    /// </summary>
    public void Disconnect()
    {
      _done = true;
    }
    #endregion ***** Methods ******
  }
}
