/*
 * Wraps a WebSocketSharp client. Connect creates the socket, attaches four handlers that only
 * write to MainForm.Log, opens the connection and sends an initial request. Login and SendMessage
 * send text only while the socket is Open; in any other state the message is dropped without a log
 * entry. Incoming messages are logged, not parsed or passed on. Connect must run before Login or
 * SendMessage, since _client is null until then.
 */
using System;
using WebSocketSharp;

namespace LantaNo.Vendors.TDAmeritrade
{
    public class SSWebSocket
    {
        WebSocket _client = null;

        public SSWebSocket()
        {
        }

        public void Connect( string AUri, string ARequest )
        {
            _client = new WebSocket(AUri );

            // Handlers are attached before Connect so the open event raised during the handshake
            // is logged.
            _client.OnOpen += _client_OnOpen;
            _client.OnError += _client_OnError;
            _client.OnClose += _client_OnClose;
            _client.OnMessage += _client_OnMessage;

            try
            {
                // WebSocketSharp's Connect blocks during the handshake, so the ReadyState check in
                // SendMessage sees the resulting state at once.
                _client.Connect();
                SendMessage(ARequest);
           }
            catch (Exception e)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), e, "");
            }

            // Logged whether or not the connect and send succeeded.
            MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "Finished", "");
        }

        private void _client_OnMessage(object sender, MessageEventArgs e)
        {
            MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), e.Data.ToString(), "");
        }

        private void _client_OnClose(object sender, CloseEventArgs e)
        {
            MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), e.ToString(), "");
        }

        private void _client_OnError(object sender, ErrorEventArgs e)
        {
            // Errors are logged at Info level with only their message text.
            MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), e.Message, "");
        }

        private void _client_OnOpen(object sender, EventArgs e)
        {
            MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), e.ToString(), "");
        }

        public void Close()
        {
            // The null-conditional lets Close run before Connect without throwing.
            _client?.Close();
        }

        public void Login(string ALoginParams)
        {
            SendMessage( ALoginParams );
        }

        public void SendMessage( string AMessage )
        {
            try
            {
                // Before Connect, _client is null and this throws NullReferenceException, which
                // the catch logs.
                if (_client.ReadyState == WebSocketState.Open)
                {
                    _client.Send(AMessage);
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), e, "");
            }
        }
    }
}
