/*
 * Implements a small SMTP receiver that turns incoming mail into IncomingLetter events. Start
 * binds a local TCP port and starts a worker thread whose Accept loop hands each connection to the
 * thread pool. AcceptCallback then runs the dialog: greeting, HELO or EHLO, MAIL FROM, then
 * repeated RCPT TO and DATA blocks until QUIT. Lines are read through Receive using a per-thread
 * buffer, protocol errors end a session by throwing SmtpException, and events and errors are
 * posted through a shared InvokeControl. RedirectAsync can forward a letter using
 * RedirectSettings, and Stop closes the listening socket to end the Accept loop.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Classes.Mail;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.WinForms.Controls;

namespace BRIRETO.Clients.AutoX
{
    /// <summary>
    /// Thrown by Error, CheckedReceive and Receive to end a session; AcceptCallback catches it
    /// silently because the reply has already been sent.
    /// </summary>
    class SmtpException : Exception
    {
        public SmtpException(string s) : base(s)
        {
        }
    }

    public class SmtpCaptureServer
    {
        readonly string ServerName = "RandomName";

        /// <summary>
        /// Fields maps upper-cased header names to their values, and Text holds the body lines
        /// after the first empty line.
        /// </summary>
        public class IncomingLetterArg
        {
            public IncomingLetterArg(SortedList<string, string> Fields, string[] Text)
            {
                this.Fields = Fields;
                this.Text = Text;
            }

            public readonly SortedList<string, string> Fields;
            public readonly string[] Text;

            public string From;
            public string To;
            public string Subject;
            public string Content;
        };

        public delegate void IncomingLetterDelegate(IncomingLetterArg arg);

        public event IncomingLetterDelegate IncomingLetter;
        public delegate void InternalErrorDelegate(string text);
        public event InternalErrorDelegate InternalError;
        private static readonly InvokeControl     _InvokeControl = new InvokeControl();

        /// <summary>
        /// Replaced by the port given to Start, and compared with the redirect port in
        /// RedirectAsync.
        /// </summary>
        int _listenPort = 25;
        /// <summary>
        /// Each pool thread running AcceptCallback has its own buffer, so concurrent sessions do
        /// not share partial lines.
        /// </summary>
        [ThreadStatic]
        static string _incomingBuffer;

        MailSettings _redirectSettings = new MailSettings();
        public MailSettings RedirectSettings
        {
            get { return _redirectSettings; }
            set
            {
                // The setter keeps the same _redirectSettings object and passes it with value to
                // Serializer.CopyProps under a lock on that object.
                lock (_redirectSettings)
                {
                    BRIRETO.WinForms.Storage.Serializer.CopyProps(value, _redirectSettings); 
                }
            }
        }

        Thread _worker;
        Socket _listenSocket;

        public void Start(int listenPort)
        {
            _listenPort = listenPort;

            try
            {
                StartListen();
            }
            catch
            {
                // On a bind or listen failure, Activated stays false, no worker starts, and
                // ApplicationExit is not hooked.
                _listenSocket = null;
                MessageDialog.AlertLocalized(OwnerStyle.LastFocused, @"Cannot start to listen SMTP port to capture AutoX signals. Please check AutoX Capture settings, your firewall rules and other running SMTP-enabled applications");
                return;
            }

            _worker = new Thread(Worker_DoWork);
            _worker.Start();

            // Hooked so that Stop runs at application exit; Stop unhooks it again.
            System.Windows.Forms.Application.ApplicationExit += Application_ApplicationExit;
        }

        void Application_ApplicationExit(object sender, System.EventArgs e)
        {
            Stop();
        }

        public void Stop()
        {
            // Closing the listen socket makes the blocked Accept throw, which ends Worker_DoWork,
            // and Join then waits for the worker to finish.
            System.Windows.Forms.Application.ApplicationExit -= Application_ApplicationExit;

            if (_worker != null)
            {
                if (_listenSocket != null)
                {
                    _listenSocket.Close();
                    _listenSocket = null;
                    _worker.Join();
                }
                else
                    _worker.Abort();
            }
        }

        public bool Activated
        {
            // True from a successful Start until Stop clears the socket.
            get { return _listenSocket != null; }
        }

        void Worker_DoWork()
        {
            while (_listenSocket != null)
            {
                try
                {
                    // The field is copied to a local because Stop can set it to null at any
                    // moment.
                    Socket listenSocket = _listenSocket;
                    if (listenSocket == null)
                        break;
                    Socket handler = listenSocket.Accept();
                    handler.NoDelay = true;
                    // Each session runs on the thread pool, so a slow client does not hold up the
                    // Accept loop.
                    ThreadPool.QueueUserWorkItem((x) => AcceptCallback(handler));
                }
                // Handle the exception that is raised by the listenSocket.Accept method.
                // This will occur when the _listener socket is closed
                // ... That's controlled flow that we expect... just ignore it
                catch (ObjectDisposedException)
                {
                    break; 
                }
                // Handle the exception that is raised by the Win32API when a system is forced to shutdown while its listening.
                // ... same behaviour as a closed port.. ignore it
                catch (System.Net.Sockets.SocketException ex)
                {
                    // Any other socket error leaves the loop running, and Accept is tried again.
                    if (ex.ErrorCode == 10004)
                        break;
                }
            }
        }

        void StartListen()
        {
            _listenSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            IPEndPoint ep = new IPEndPoint(new IPAddress(new byte[] { 127, 0, 0, 1 }), _listenPort);

            _listenSocket.Bind(ep);
            // At most two connections can wait in the backlog.
            _listenSocket.Listen(2);
        }

        void AcceptCallback(Socket handler)
        {
            // Pool threads are reused, so the per-thread buffer is reset to drop any bytes left by
            // an earlier session.
            _incomingBuffer = string.Empty;
            try
            {
                Send(handler, "220 " + ServerName);

                string requestText = Receive(handler);

                // Error sends the reply and throws, so the session ends on anything other than
                // HELO or EHLO.
                if (!requestText.StartsWith("EHLO") && !requestText.StartsWith("HELO "))
                    Error(handler, "503 5.2.2 Send helo first");

                Send(handler, "250 GarlaNo Hello");

                // Returns the text after the prefix; for example, "MAIL FROM:<sender>" gives
                // "<sender>".
                string from = CheckedReceive(handler, "MAIL FROM:");

                // Each pass handles one message with exactly one RCPT TO, so a connection can
                // deliver several letters.
                while (true)
                {
                    Send(handler, "250 ok");

                    string to = CheckedReceive(handler, "RCPT TO:");

                    Send(handler, "250 ok");
                    requestText = CheckedReceive(handler, "DATA");
                    Send(handler, "354 send the mail data, end with .");

                    string sData = string.Empty;
                    string subject = string.Empty;
                    string content = string.Empty;
                    // Starts true while headers are read and turns false at the first empty line.
                    // For example, the lines "Subject: Hi", "" and "body" give a subject of " Hi"
                    // (leading space kept), all three lines in sData, and "body\n" in content.
                    bool isContent = true;

                    while ((requestText = Receive(handler)) != ".")
                    {
                        if (requestText.ToUpper().StartsWith("SUBJECT:"))
                            subject = requestText.Substring("SUBJECT:".Length);
                        sData += requestText + "\n";
                        if (!isContent)
                            content += requestText + "\n";
                        else
                            isContent = requestText != string.Empty;
                    }
                    Send(handler, "250 ok");

                    RaiseIncomingLetter(from, to, subject, content, sData);

                    requestText = Receive(handler);

                    // An empty string counts as quit: Receive returns one for an empty line and
                    // also when the socket is no longer connected.
                    if (requestText == "QUIT" || requestText == "")
                    {
                        Quit(handler);
                        break;
                    }
                    else if (requestText == "RSET")
                    {
                        Send(handler, "250 ok");
                        // After RSET a new MAIL FROM is required; the loop then replies and
                        // expects RCPT TO again.
                        from = CheckedReceive(handler, "MAIL FROM:");
                    }
                    else if (requestText.StartsWith("MAIL FROM:"))
                        from = requestText.Substring("MAIL FROM:".Length);
                    else
                        Error(handler, "500 5.3.3 Unrecognized command");
                }
            }
            catch (SocketException ex)
            {
                // Socket failures are reported through InternalError. SmtpException is ignored
                // because Error or Quit has already replied.
                OnInternalError("{0}", ex.Message);
            }
            catch (SmtpException)
            {
            }
            finally
            {
                // Runs on every exit path, including after Quit or Error have already closed the
                // socket.
                handler.Close();
            }
        }

        public async Task RedirectAsync(string from, string to, string subject, string sData)
        {
            // Does nothing unless forwarding is switched on in RedirectSettings.
            if (RedirectSettings != null && RedirectSettings.SendMail)
            {
                // When the redirect port equals the listening port and the host resolves to a
                // loopback address, the mail would go back into this server, so it is not sent.
                if (RedirectSettings.SmtpPort == _listenPort)
                {
                    try
                    {
                        foreach (var address in Dns.GetHostEntry(RedirectSettings.SmtpHost).AddressList)
                            if (IPAddress.IsLoopback(address))
                                return;
                    }
                    catch(Exception ex)
                    { throw new Exception("Invalid host name: " + RedirectSettings.SmtpHost, ex); }
                }

                try
                {
                    var group = new MailGroup { Name = "Default", Addresses = to };
                    // Sender and groups on the shared settings object are overwritten on each
                    // call, with the recipient as the only group.
                    this.RedirectSettings.Sender = from;
                    this.RedirectSettings.Groups.Clear();
                    this.RedirectSettings.Groups.Add(group);
                    await new Mailer("").SendAsync(RedirectSettings, subject, sData, string.Empty, new List<string>());
                }
                catch (Exception ex)
                {
                    // Send failures do not propagate; they are reported through InternalError
                    // together with the inner exception's message.
                    OnInternalError("{0}", "Redirection of '" + subject + "' is failed: " + ex.Message + " (" + (ex.InnerException?.Message ?? string.Empty) + ")");
                }
            }
        }

        private void OnInternalError(string fmt, params object[] prms)
        {
            if (InternalError != null)
            {
                try
                {
                    // The formatted text is posted to the invoke control's thread; any exception
                    // from posting is swallowed.
                    _InvokeControl.BeginInvoke<InternalErrorDelegate>(InternalError, string.Format(fmt, prms));
                }
                catch 
                { }
            }
        }

        private void Quit(Socket handler)
        {
            Send(handler, "221 bye");
            // Close(1) allows up to one second for queued data to be sent before the socket
            // closes.
            handler.Close(1);
        }

        /// <summary>
        /// Header lines up to the first empty line become fields, and the rest become Text. For
        /// example, "From: &lt;sender&gt;\nSubject: Hi\n\nbody\n" gives FROM=" sender" with the
        /// angle brackets removed, SUBJECT=" Hi", and Text ["body", ""]. With no empty line, Text
        /// stays empty.
        /// </summary>
        private void RaiseIncomingLetter(string from, string to, string subject, string content, string sData)
        {
            if (IncomingLetter != null)
            {
                string[] lines = sData.Split('\n');
                SortedList<string, string> fields = new SortedList<string, string>();

                string[] text = new string[0];

                for (int i = 0; i < lines.Length; ++i)
                {
                    string line = lines[i];
                    if (String.IsNullOrEmpty(line))
                    {
                        text = new string[lines.Length - i - 1];
                        for (int j = i + 1; j < lines.Length; ++j)
                            text[j - i - 1] = lines[j];
                        break;
                    }

                    int l = line.IndexOf(':');
                    if (l > -1)
                    {
                        string key = line.Substring(0, l).ToUpper();
                        string value = line.Substring(l + 1);
                        if (String.Compare(key, "from", true) == 0)
                            value = value.Replace("<", "").Replace(">", "");
                        // If a header repeats, the first occurrence wins; lines without a colon
                        // are skipped.
                        if (!fields.ContainsKey(key))
                            fields.Add(key, value);
                    }
                }

                var arg = new IncomingLetterArg(fields, text)
                {
                    From = from,
                    To = to,
                    Subject = subject,
                    Content = content
                };
                _InvokeControl.BeginInvoke<IncomingLetterDelegate>(IncomingLetter, arg);
            }
        }

        string CheckedReceive(Socket handler, string p)
        {
            string s = Receive(handler);
            // QUIT at any expected step sends the goodbye reply and ends the session by throwing.
            if (s == "QUIT")
            {
                Quit(handler);
                throw new SmtpException("Quit");
            }
            if (s.StartsWith(p))
                return s.Substring(p.Length);
            // Error always throws, so only a matching prefix returns normally.
            Error(handler, "500 5.3.3 Unrecognized command");
            return string.Empty;
        }

        string Receive(Socket handler)
       {
            // A complete line already in the buffer from an earlier read is returned without
            // touching the socket.
            int newLine = _incomingBuffer.IndexOf("\r\n");

            if (newLine > -1)
            {
                string ret = _incomingBuffer.Substring(0, newLine);
                _incomingBuffer = _incomingBuffer.Substring(newLine + 2);
                return ret;
            }

            while (handler.Connected)
            {
                byte[] buffer = new byte[1024];
                int count = handler.Receive(buffer);

                // Zero bytes means the peer closed the connection, which ends the session.
                if (count == 0)
                    throw new SmtpException("Slow or closed connection");

                // Each byte becomes the char with the same code, so a multi-byte UTF-8 sequence
                // turns into several chars.
                for (int i = 0; i < count; ++i)
                    _incomingBuffer += (char)(buffer[i]);

                newLine = _incomingBuffer.IndexOf("\r\n");

                if (newLine > -1)
                {
                    string ret = _incomingBuffer.Substring(0, newLine);
                    _incomingBuffer = _incomingBuffer.Substring(newLine + 2);
                    return ret;
                }
                else
                    Thread.Sleep(100);
            }

            return string.Empty;
        }

        /// <summary>
        /// Error never returns: it sends the reply, closes the socket and throws SmtpException.
        /// </summary>
        void Error(Socket handler, string p)
        {
            Send(handler, p);
            handler.Close(1);
            throw new SmtpException(p);
        }

        void Send(Socket handler, string p)
        {
            p += "\r\n";

            byte[] buffer = new byte[p.Length];

            // Each char is cast to a byte, so only its low eight bits are sent.
            for (int i = 0; i < p.Length; ++i)
                buffer[i] = (byte)p[i];

            handler.Send(buffer);
        }
    }
}
