/*
 * Hosts a DDE server through the DDEML API. The constructor registers a callback with
 * DdeInitialize, StartListen registers ServiceName, and the callback turns each incoming
 * transaction into events on this object. Each topic and item pair that a client advises on is
 * kept as an AdvisedValue in a sorted list keyed by AdvisedValue.GetKey, so later transactions for
 * the same pair reuse the stored object and its Data. Request handlers supply text that goes back
 * to clients as CF_TEXT. Values flagged ForceRerequest are requested again and posted on a
 * one-second Windows Forms timer tick and whenever the application goes idle. The timer's running
 * state doubles as the Enabled flag, so StartListen and StopListen act only on a change of state.
 */
using BRIRETO.Clients.DdeApi.Classes;
using System;
using System.Collections.Generic;
using System.Text;
using Timer=System.Windows.Forms.Timer;
using System.Windows.Forms;

namespace BRIRETO.Clients.DdeApi.Classes
{
    /// <summary>
    /// Represents a Dynamic Data Exchange (DDE) connection.
    /// </summary>
    public class DdeConnection : IDisposable
    {
        /// <summary>
        /// DDEML transaction type codes; the callback's switch compares uType against them
        /// directly.
        /// </summary>
        private const uint XTYP_ADVDATA = 0x4010;
        private const uint XTYP_ADVSTART = 0x1030;
        private const uint XTYP_CONNECT = 0x1062;
        private const uint XTYP_ADVREQ = 0x2022;
        private const uint XTYP_REQUEST = 0x20B0;
        private const uint XTYP_ADVSTOP = 0x8040;
        private const uint XTYP_CONNECT_CONFIRM = 0x8072;
        private const uint XTYP_REGISTER = 0x80A2;
        private const uint XTYP_DISCONNECT = 0x80C2;
        private const uint XTYP_UNREGISTER = 0x80D2;

        /// <summary>
        /// Instance identifier filled in by DdeInitialize and passed to every later DDEML call; it
        /// is zero until initialization.
        /// </summary>
        internal uint idInst = 0;
        /// <summary>
        /// True only while a Request handler runs inside OnRequest; a finally block resets it, so
        /// it is cleared even when a handler throws.
        /// </summary>
        internal Boolean InCallback;
        /// <summary>
        /// Kept in a field so the delegate handed to native code stays reachable for the life of
        /// this object; a delegate held only as a temporary could be collected while DDEML still
        /// calls it.
        /// </summary>
        private readonly DDECallBackDelegate _DDECallBack;
        /// <summary>
        /// Count of open conversations; Connected fires when it rises from zero to one, and
        /// Disconnected fires when it falls back to zero.
        /// </summary>
        private int _clientConnected;
        /// <summary>
        /// Advised items keyed by topic and item; RaiseAdvised adds entries and RaiseUnadvised
        /// removes them.
        /// </summary>
        private readonly SortedList<string, AdvisedValue> _values = new SortedList<string, AdvisedValue>();
        /// <summary>
        /// The Enabled property reports this timer's state; as a Windows Forms timer, its Tick runs
        /// on the thread that owns the message loop.
        /// </summary>
        private readonly Timer _timer = new Timer();

        /// <summary>
        /// Gets or sets the name of the DDE server.
        /// </summary>
        /// <value>The name of the service.</value>
        public String ServiceName { get; set; } = "edemo";


        /// <summary>
        /// Initializes a new instance of the <see cref="DdeConnection"/> class.
        /// </summary>
        public DdeConnection()
        {
            _DDECallBack = DDECallBack;
            // idInst must be set here before StartListen, because string handles and name
            // registration depend on it.
            DDE.DdeInitialize(ref idInst, _DDECallBack, 0, 0);
            _timer.Tick += timer_Tick;
            _timer.Interval = 1000;
            // Idle fires each time the message queue empties, which gives a quicker refresh path
            // than the one-second tick; the handler checks Enabled because this subscription stays
            // active after StopListen.
            Application.Idle += Application_Idle;
        }

        #region events
        /// <summary>
        /// Occurs when a client connects to the service.
        /// </summary>
        public event EventHandler Connected;
        /// <summary>
        /// Occurs when a client disconnects from the service.
        /// </summary>
        public event EventHandler Disconnected;
        /// <summary>
        /// Occurs when data is received.
        /// </summary>
        /// <remarks>The data can be accessed using the AdvisedValue.Data property.</remarks>
        public event DataExchangeEvent Received;
        /// <summary>
        /// Occurs when a client requests the current value of an advised item.
        /// </summary>
        /// <remarks>The request can be updated by setting the AdvisedValue.Data property.</remarks>
        public event DataExchangeEvent Request;
        /// <summary>
        /// Occurs when a client asks to be notified when the value of an advised item changes.
        /// </summary>
        /// <remarks>The AdvisedValue.Data property is empty</remarks>
        public event DataExchangeEvent Advised;
        /// <summary>
        /// Occurs when a client asks to stop being notified about the value of an advised item.
        /// </summary>
        /// <remarks>The AdvisedValue.Data property is empty</remarks>
        public event DataExchangeEvent Unadvised;
        /// <summary>
        /// Occurs when a client sends an unknown command.
        /// </summary>
        /// <remarks>The AdvisedValue.Data property is empty</remarks>
        public event UnknownCommandEvent UnknownCommand;   
        #endregion

        #region event triggers

        /// <summary>
        /// Raises the <see cref="E:Received"/> event.
        /// </summary>
        /// <param name="val">The current state of an advised item.</param>
        /// <param name="data">The data.</param>
        protected virtual void OnData(AdvisedValue val, byte[] data)
        {
            // The conversion and the event happen only when a Received handler is attached.
            if (Received != null)
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in data)
                {
                    if (b == 0)
                    {
                        break;
                    }
                    sb.Append((char)b);
                }
                val.Data = sb.ToString();
                Received(this, val);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:Request"/> event.
        /// </summary>
        /// <param name="val">The advised item being requested.</param>
        /// <returns>The requested value.</returns>
        protected virtual String OnRequest(AdvisedValue val)
        {
            if (Request != null)
            {
                // Marks both the connection and the value as being inside a callback for as long
                // as the handler runs.
                InCallback = true;
                val._InCallback = true;
                try
                {
                    // ForceRerequest is cleared before the handler runs, so a handler that sets it
                    // again schedules one more refresh on the next tick or idle.
                    val.ForceRerequest = false;
                    Request(this, val);
                    
                    // Whatever the handler leaves in val.Data is the result; the value object
                    // carries the answer from the handler back to the callback.
                    return val.Data;
                }
                finally
                {
                    InCallback = false;
                    val._InCallback = false;
                }
            }

            // With no handler the result is empty, and the request branch of the callback turns
            // that into "0".
            return string.Empty;
        }

        /// <summary>
        /// Raises the <see cref="E:UnknownCommand"/> event.
        /// </summary>
        /// <param name="cmd">The unknown command.</param>
        protected virtual void OnUnknownCommand(int cmd)
        {
            if (UnknownCommand != null)
            {
                UnknownCommand(this, cmd);
            }
        }


        #endregion

        /// <summary>
        /// Native entry point for every DDEML transaction. It reads hsz1 and hsz2 as the topic and
        /// item into buffers of 256 characters, builds a fresh AdvisedValue, and swaps in the
        /// stored one when the key is already advised. i keeps the list index, where -1 means not
        /// yet advised, and later branches rely on it.
        /// </summary>
        private IntPtr DDECallBack(uint uType, uint uFmt, IntPtr hConv, IntPtr hsz1, IntPtr hsz2, IntPtr hData, uint dwData1, uint dwData2)
        {

            StringBuilder topic = new StringBuilder(256);
            if (hsz1 != IntPtr.Zero)
            {
                DDE.DdeQueryString(idInst, hsz1, topic, (uint)topic.Capacity, DDE.CP_WINANSI);
            }

            StringBuilder item = new StringBuilder(256);
            if (hsz2 != IntPtr.Zero)
            {
                DDE.DdeQueryString(idInst, hsz2, item, (uint)item.Capacity, DDE.CP_WINANSI);
            }
            AdvisedValue val = new AdvisedValue(this, topic.ToString(), item.ToString(), hsz1, hsz2);

            string key = AdvisedValue.GetKey(val.Topic, val.Item);

            int i = _values.IndexOfKey(key);
            if (i > -1)
            {
                // Reusing the stored object keeps its Counter, Data and flags across transactions
                // for the same item.
                val = _values.Values[i];
            }

            byte[] response;
            switch (uType)
            {

                case XTYP_ADVDATA:

                    // The data handle is read twice: first with a null buffer to learn its size,
                    // then into a buffer of exactly that size.
                    byte[] data = new byte[DDE.DdeGetData(hData, null, 0, 0)];
                    DDE.DdeGetData(hData, data, (uint)data.Length, 0);
                    OnData(val, data);
                    return new IntPtr(DDE.DDE_FACK);

                case XTYP_CONNECT:
                    // Every connection is accepted whatever its topic; RaiseConnected only updates
                    // the conversation count.
                    RaiseConnected();
                    return new IntPtr(DDE.TRUE);

                case XTYP_DISCONNECT:
                    RaiseDisconnected();
                    return new IntPtr(DDE.TRUE);

                case XTYP_CONNECT_CONFIRM:
                case XTYP_REGISTER:
                    return new IntPtr(DDE.TRUE);

                case XTYP_UNREGISTER:
                    return new IntPtr(DDE.TRUE);

                case XTYP_ADVSTOP:

                    // Counter counts the active advise loops on this item; when it drops to zero,
                    // the item is removed from the list and Unadvised fires.
                    if (--val.Counter == 0)
                    {
                        // value not being listened anymore
                        RaiseUnadvised(val);
                    }

                    return new IntPtr(DDE.TRUE);


                case XTYP_ADVSTART:

                    // Only text-format advise loops are accepted; returning zero refuses the link
                    // for any other format.
                    if (uFmt != DDE.CF_TEXT)
                    {
                        return IntPtr.Zero;
                    }

                    // First advise on this pair: the topic and item string handles are kept
                    // because the stored AdvisedValue holds them after this callback returns, and
                    // RaiseAdvised adds the value to the list.
                    if (i < 0)
                    {
                        // value not advised prior to this event?
                        // keep string and increment use counter
                        DDE.DdeKeepStringHandle(idInst, hsz1);
                        DDE.DdeKeepStringHandle(idInst, hsz2);
                        RaiseAdvised(val);

                    }
                    else
                    {
                        // value already begin listened
                        // (i.e. inside active link transaction)
                        // only increment use counter
                        val.Counter++;
                        
                    }

                    return new IntPtr(DDE.DDE_FACK);

                // XTYP_REQUEST is a one-off request; XTYP_ADVREQ arrives for each advise loop
                // after the server posts an advise.
                case XTYP_ADVREQ:
                case XTYP_REQUEST:

                    if (uFmt != DDE.CF_TEXT)
                    {
                        return IntPtr.Zero;
                    }
                    string answer;

                    // A SingleRequest value, or an already advised item answered through an advise
                    // loop, returns the cached Data without raising Request; anything else clears
                    // Constant and asks the handler. Example: a first XTYP_REQUEST for an
                    // unadvised item goes to OnRequest, while the XTYP_ADVREQ that follows a post
                    // reads the Data the handler already filled in.
                    if (val.SingleRequest)
                    {
                        answer = val.Data;
                    }
                    else if (uType == XTYP_ADVREQ && i > -1)
                    {
                        answer = val.Data;
                    }
                    else
                    {
                        val.Constant = false;
                        answer = OnRequest(val);
                    }
                    // An empty or null answer becomes "0", so the client always receives at least
                    // one character.
                    if (string.IsNullOrEmpty(answer))
                    {
                        answer = "0";
                    }

                    // Each character becomes one byte, holding the low 8 bits of its UTF-16 code.
                    response = new byte[answer.Length];
                    for (int x = 0; x < answer.Length; x++)
                    {
                        response[x] = (byte)answer[x];
                    }

                    // The answer handle is tied to the stored item handle and the requested
                    // format, and it is returned to DDEML.
                    return DDE.DdeCreateDataHandle(idInst, response, (uint)response.Length, 0, val.HItem, uFmt, 0);

                default:
                    // Transaction types not listed above are reported through UnknownCommand and
                    // answered with zero.
                    OnUnknownCommand((int)uType);
                    return IntPtr.Zero;
            }
        }

        private void UnadviseAll()
        {
            for (int i = _values.Count - 1; i >= 0; i--)
            {
                RaiseUnadvised(_values.Values[i]);
            }
        }

        #region actions
        /// <summary>
        /// Start listening to DDE events.
        /// </summary>
        public void StartListen()
        {
            if (!Enabled)
            {
                // The list is cleared so that advise state from an earlier session does not carry
                // over into the new registration.
                _values.Clear();
                IntPtr hsz1 = DDE.DdeCreateStringHandle(idInst, ServiceName, DDE.CP_WINANSI);
                DDE.DdeNameService(idInst, hsz1, IntPtr.Zero, DDE.DNS_REGISTER);
                // Starting the timer is what makes Enabled true, so a second StartListen call does
                // nothing.
                _timer.Start();
            }
        }

        /// <summary>
        /// Stops the listener.
        /// </summary>
        public void StopListen()
        {
            if (Enabled)
            {
                // Stopping the timer first turns Enabled false, which also makes the idle handler
                // skip its refresh.
                _timer.Stop();
                IntPtr hsz1 = DDE.DdeCreateStringHandle(idInst, ServiceName, DDE.CP_WINANSI);
                DDE.DdeNameService(idInst, hsz1, IntPtr.Zero, DDE.DNS_UNREGISTER);
                DDE.DdeFreeStringHandle(idInst, hsz1);
            }
        }

        /// <summary>
        /// If listening to DDE events, restarts it.
        /// </summary>
        public void Restart()
        {
            // Acts only while listening; because StartListen clears the list, a restart drops all
            // advise state.
            if (Enabled)
            {
                StopListen();
                StartListen();
            }
        }
        #endregion

        #region internal events

        void RaiseConnected()
        {
            if (_clientConnected == 0)
            {
                if (Connected != null)
                {
                    Connected(this, EventArgs.Empty);
                }
            }
            // Incremented after the check, so only the first connection raises Connected.
            _clientConnected++;   
        }

        void RaiseDisconnected()
        {
            // Decremented before the check, so the event fires when the last conversation closes.
            _clientConnected--;
            if (_clientConnected == 0)
            {
                if (Disconnected != null)
                {
                    Disconnected(this, EventArgs.Empty);
                }
            }
        }

        void RaiseAdvised(AdvisedValue val)
        {
            if (Advised != null)
            {
                Advised(this, val);
            }
            // Added after the Advised handler runs, under the same key the callback looks up;
            // SortedList.Add throws on a duplicate key, and the callback comes here only when its
            // lookup failed.
            _values.Add(AdvisedValue.GetKey(val.Topic, val.Item), val);
        }

        void RaiseUnadvised(AdvisedValue val)
        {

            // Removed by val.Key before the handler runs, so Unadvised handlers see the item
            // already gone from the list.
            _values.Remove(val.Key);
            if (Unadvised != null)
            {
                Unadvised(this, val);
            }
        }
        #endregion

        private void Dispose(bool disposing)
        {
            // Dispose calls this with true and the finalizer calls it with false; only the
            // explicit path suppresses finalization.
            if (disposing)
            {
                StopListen();
                Application.Idle -= Application_Idle;
            }
            DDE.DdeUninitialize(idInst);
            if (disposing)
            {
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the <see cref="DdeConnection"/> instance is reclaimed by garbage collection.
        /// </summary>
        ~DdeConnection()
        {
            Dispose(false);
        }

        /// <summary>
        /// Delegate that represents a generic data exchange event.
        /// </summary>
        public delegate void DataExchangeEvent(DdeConnection sender, AdvisedValue args);
        /// <summary>
        /// Delegate that represents an unknown command event.
        /// </summary>
        public delegate void UnknownCommandEvent(DdeConnection sender, int cmd);

        /// <summary>
        /// Gets a value indicating whether advised values are updated periodically. 
        /// </summary>
        /// <value>true if periodic updates are active; otherwise, false.</value>
        public bool Enabled
        {
            get
            {
                // Enabled has no field of its own; it mirrors the timer, which StartListen starts
                // and StopListen stops.
                return _timer.Enabled;
            }
        }

        private void CheckReRequest()
        {
            // Due items are collected first and handled afterwards, so requests and posts do not
            // run while _values is being indexed, and changes to the list cannot shift the loop.
            List<AdvisedValue> values = new List<AdvisedValue>();
            for (int i = _values.Count - 1; i >= 0; --i)
            {
                AdvisedValue val = _values.Values[i];
                if (val.ForceRerequest)
                {
                    values.Add(val);
                }
            }

            foreach (AdvisedValue val in values)
            {
                // The flag is cleared here as well as in OnRequest, so the item is not picked up
                // again even when no Request handler is attached.
                val.ForceRerequest = false;
                OnRequest(val);
                val.PostAdvise();
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Runs once a second on the UI thread while listening.
            CheckReRequest();
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            // Idle fires whether or not the server is listening, so the refresh is gated on
            // Enabled.
            if (Enabled)
            {
                CheckReRequest();
            }
        }


    }
}
