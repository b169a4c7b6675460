/*
 * Wraps one WebSocketSharp client connection for a feed socket and reports its activity through
 * MainForm.Log. Connect replaces any current socket with a new one, hooks the four event handlers
 * and opens it. Disconnect closes the socket and unhooks them, and Dispose just calls Disconnect.
 * The handlers keep the Connected flag in step with open and close events and log errors and
 * incoming message text. Each method catches its own exceptions and logs them rather than letting
 * them reach the caller.
 */
namespace LantaNo.Vendors.Tradovate.FeedSocket
{
    using GarvaNor;
    using System;
    using System.Reflection;
    using WebSocket4Net;

    public class FeedSocketWorker : IDisposable
    {
        /// <summary>
        /// Disposing only closes the current socket through Disconnect; any exception is logged,
        /// not rethrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Disconnect();
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }

        private SSQueue LogQueue { get; set; }
        private SSQueue AdminQueue { get; set; }

        public string Name { get; private set; } = "Tradovate.FeedSocket.FeedSocketWorker";
        public bool Connected { get; private set; } = false;
        public bool Authorized { get; private set; } = false;

        /// <summary>
        /// Holds the current connection; Disconnect leaves it assigned after closing, so it stays
        /// non-null once Connect has run.
        /// </summary>
        public WebSocketSharp.WebSocket Socket { get; private set; } = null;

        public FeedSocketWorker(SSQueue AAdminQueue, SSQueue ALogQueue)
        {
            try
            {
                LogQueue = ALogQueue;
                AdminQueue = AAdminQueue;
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }

        public void Connect(string AUrl)
        {
            try
            {
                Log(Name + ".Connect", "Connecting");

                // Closes and unhooks the previous socket so its events stop reaching this worker
                // before the reference is replaced.
                if (Socket != null)
                {
                    Disconnect();
                }

                Socket = new WebSocketSharp.WebSocket(AUrl);
                Socket.OnOpen += Socket_OnOpen;
                Socket.OnError += Socket_OnError;
                Socket.OnClose += Socket_OnClose;
                Socket.OnMessage += Socket_OnMessage;
                // Handlers are attached before connecting so events raised while connecting reach
                // this worker.
                Socket.Connect();

                // Logged once Connect returns; whether the link actually opened is shown by
                // Socket_OnOpen and the Connected flag.
                Log(Name + ".Connect", "Connected");
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }

        public void Disconnect()
        {
            try
            {
                Log(Name + ".Disconnect", "Disconnecting");

                // Returns quietly when Connect has never run, so Dispose also works on a fresh
                // worker.
                if (Socket == null)
                {
                    return;
                }

                // Close runs while the handlers are still attached, so a close event raised during
                // it still reaches Socket_OnClose and clears Connected.
                Socket.Close();
                Socket.OnOpen -= Socket_OnOpen;
                Socket.OnError -= Socket_OnError;
                Socket.OnClose -= Socket_OnClose;
                Socket.OnMessage -= Socket_OnMessage;

                Log(Name + ".Disconnect", "Disconnected");
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }

        private void Socket_OnOpen(object sender, EventArgs e)
        {
            try
            {
                string message = " *** ";
                // A null sender leaves the placeholder text, which is logged as is; otherwise
                // IsAlive is logged as "True" or "False".
                WebSocketSharp.WebSocket socket = (WebSocketSharp.WebSocket)sender;
                if (socket != null)
                {
                    message = socket.IsAlive.ToString();
                    Connected = socket.IsAlive;
                }

                Log(Name + ".Socket_OnOpen", message);
                Connected = true;
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }

        private void Socket_OnClose(object sender, WebSocketSharp.CloseEventArgs e)
        {
            try
            {
                Connected = false;
                // For example, close code 1000 with reason "bye" is logged as "1000: bye".
                string message = string.Format("{0}: {1}", e.Code, e.Reason);
                Log(Name + ".Socket_OnClose", message);
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }

        private void Socket_OnError(object sender, WebSocketSharp.ErrorEventArgs e)
        {
            try
            {
                string message = e.Message;
                Log(Name + ".Socket_OnError", message);
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }

        private void Socket_OnMessage(object sender, WebSocketSharp.MessageEventArgs e)
        {
            try
            {
                // The text payload goes to the log; a null Data value is dropped by Log.
                Log(Name + ".Socket_OnMessage", e.Data);
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }


        public void Log(string ASender, string AMessage)
        {
            try
            {
                // Null messages are skipped, so an event without text produces no log entry.
                if (AMessage == null)
                {
                    return;
                }
                // ASender is passed with the message as the third argument, so the entry carries
                // the caller's name, such as the worker Name plus ".Connect".
                MainForm.Log.Info(MethodBase.GetCurrentMethod(), AMessage, ASender);
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }
    }
}
