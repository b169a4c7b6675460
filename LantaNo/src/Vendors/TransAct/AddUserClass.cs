/*
 * Builds an ADD USER request from values looked up by name in a string argument list, sends it as
 * one JSON datagram over UDP and logs the single reply. The constructor fills Packet, and Execute
 * serializes and sends it, then waits for the reply. Dispose only writes a log line. The
 * constructor, SetPacket and Execute each catch and log their own exceptions instead of passing
 * them to the caller.
 */
using System;

using System.Text;
using System.Net;
using System.Net.Sockets;

using GarvaNor;

using Newtonsoft.Json;


namespace LantaNo.Vendors.TransAct
{
    // *************************************************************************
    // *************************************************************************
    public class AddUserClass : IDisposable
    {

        public string Name { get; private set; } = "AddUserClass";
        public AdminPacket Packet { get; private set; } = new AdminPacket();



        public AddUserClass(string[] AList)
        {
            try
            {
                SetPacket(AList);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }


        public void Dispose()
        {
            MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "Done");
        }


        private void SetPacket(string[] AList)
        {
            try
            {
                // If a lookup throws, the exception is logged here and Packet keeps the fields set
                // so far, with the rest left as empty strings.
                Packet.Mode = SSLibrary.GetValue("mode", AList);
                // Command and Program are fixed text; only Mode and Username come from the
                // argument list.
                Packet.Command = "ADD USER";
                Packet.Program = "LantaNo";
                Packet.Username = SSLibrary.GetValue("user_id", AList);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }


        public void Execute()
        {
            UdpClient udpClient = null;
            try
            {
                udpClient = new UdpClient();
                string json = JsonConvert.SerializeObject(Packet);

                Byte[] sendBytes = Encoding.UTF8.GetBytes(json);
                SSIniFile ini = new SSIniFile(SSLibrary.GetFilename("IniFiles", "TransAct.ini"));
                System.Net.IPAddress ip = System.Net.IPAddress.Parse(ini.ReadString("AddUserHost", "127.0.0.1"));
                System.Net.IPEndPoint remoteEndPoint = new System.Net.IPEndPoint(ip, ini.ReadInt("AddUserPort", 5554));

                // Both timeouts are 5000 ms. When no reply arrives within 5 seconds, Receive
                // throws a SocketException, which the catch below logs.
                udpClient.Client.SendTimeout = 5000;
                udpClient.Client.ReceiveTimeout = 5000;

                udpClient.Send(sendBytes, sendBytes.Length, remoteEndPoint);
                // Receive replaces remoteEndPoint with the sender of the reply, and only the first
                // datagram is read.
                byte[] receivedData = udpClient.Receive(ref remoteEndPoint);
                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), System.Text.Encoding.Default.GetString(receivedData));
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
            finally
            {
                // Runs after a timeout too; the null check covers a failure inside the UdpClient
                // constructor.
                udpClient?.Close();
            }
        }
    }
}
