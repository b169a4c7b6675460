/*
 * Collects log output as LogMessage entries in an observable list, can mirror one list into
 * another, and can append each entry to a file. LogWriter is a TextWriter that gathers written
 * text into a pending message until a line ending arrives; Flush then adds that message to its
 * Storage list. The Error methods write a separate error entry and bring an output panel forward.
 * LogMessageExtList writes every added message as one comma-separated line when its file is
 * enabled. When loaded from another list, it follows that list's changes until it is unhooked or
 * disposed.
 */
namespace BRIRETO.WinForms.Classes
{
    using BRIRETO.WinForms.Controls;
    using BRIRETO.WinForms.Docking;
    using BRIRETO.WinForms.ExtList;
    using System;
    using System.IO;
    using System.Security;
    using System.Security.Permissions;
    using System.Text;

    public class LogMessage<SourceT> : IComparable<LogMessage<SourceT>>
    {
        /// <summary>
        /// Shared by all messages with the same SourceT. Each constructor run takes the next
        /// number, which CompareTo uses to order messages by creation rather than by Timestamp.
        /// </summary>
        static int _idCounter;
        readonly int _id = ++LogMessage<SourceT>._idCounter;
        public readonly bool Error;
        public readonly object SenderObject;
        public readonly string Sender;
        /// <summary>
        /// Settable within the assembly so that LogWriter can append text to a message after it has
        /// been created.
        /// </summary>
        public string Text { get; internal set; } = string.Empty;
        public readonly Exception Exception;
        /// <summary>
        /// Both constructors end in the first one, which replaces this initial value with the
        /// Timestamp argument.
        /// </summary>
        public readonly DateTime Timestamp = DateTime.Now;
        public readonly SourceT Source;

        public LogMessage(string Text, object SenderObject, bool Error, DateTime Timestamp, SourceT Source)
            : base()
        {
            this.Text = Text;
            // Sender keeps the text form of the sender object taken at creation; a null sender
            // gives an empty string.
            Sender = (SenderObject != null) ? SenderObject.ToString() : string.Empty;
            this.SenderObject = SenderObject;
            this.Error = Error;
            this.Timestamp = Timestamp;
            this.Source = Source;
        }
        /// <summary>
        /// Exception entries are always errors. They take Text from ex.Message and are stamped with
        /// DateTime.Now.
        /// </summary>
        public LogMessage(Exception ex, object Sender, SourceT Source)
            : this(ex.Message, Sender, true, DateTime.Now, Source)
        {
            Exception = ex;
        }
        public override string ToString()
        {
            // Fields are joined by commas without quoting; this is the line that LogMessageExtList
            // writes to its file.
            return string.Format("{0},{1},{2},{3}", Timestamp, Sender, Source, Text);
        }


        #region IComparable<LogMessage> Members

        public int CompareTo(LogMessage<SourceT> other)
        {
            return _id.CompareTo(other._id);
        }

        #endregion
    }

    public class LogMessageExtList<SourceT> : ExtList<LogMessage<SourceT>>
    {
        /// <summary>
        /// When false, File always stays null and Add only updates the list.
        /// </summary>
        readonly bool _createFile;
        public LogMessageExtList(bool createFile)
        {
            _createFile = createFile;
        }
        StreamWriter _file = null;
        StreamWriter File
        {
            get
            {
                // Opened lazily on first access. If GetFilename or the open throws, _file stays
                // null and the next access tries again. The base GetFilename always throws, so a
                // file is written only by subclasses that override it.
                if (_createFile && _file == null)
                {
                    try { _file = new StreamWriter(GetFilename()); }
                    catch { _file = null; }
                }



                return _file;
            }
        }

        protected virtual string GetFilename()
        {
            throw new NotImplementedException();
        }

        LogMessageExtList<SourceT> _another = null;
        public void Load(LogMessageExtList<SourceT> another)
        {
            Load(another, true);
        }

        /// <summary>
        /// Any list already being followed is cleared out and unhooked first. With assign, this
        /// list subscribes to another's ListChanged and follows it from then on. Without assign,
        /// another's content is loaded once and nothing is subscribed.
        /// </summary>
        public void Load(LogMessageExtList<SourceT> another, bool assign)
        {
            if (_another != null)
            {
                this.Clear();
                Unhook();
            }
            if (assign)
            {
                _another = another;
                another.ListChanged += new ExtList.ListEventActions.ListEventHandler<LogMessage<SourceT>>(Instance_ListChanged);
            }

            base.Load(another);
        }

        void Unhook()
        {
            if (_another != null)
            {
                // A new delegate for the same target and method removes the handler added in Load,
                // because delegates compare equal by target and method.
                _another.ListChanged -= new ExtList.ListEventActions.ListEventHandler<LogMessage<SourceT>>(Instance_ListChanged);
                _another = null;
            }
        }

        public override void Dispose()
        {
            // Unhooking first stops the followed list from calling into this one after disposal.
            Unhook();
            if (_file != null) { _file.Dispose(); _file = null; }
            base.Dispose();
        }

        void Instance_ListChanged(BaseExtList<LogMessage<SourceT>> sender, ExtList.ListEventActions.ListEventArgs<LogMessage<SourceT>> args)
        {
            switch (args.ActionType)
            {
                case ExtList.ListEventActions.ListActionType.Add:
                    // Items already present are skipped, so a message is never added twice; Add
                    // also writes the item to this list's own file when one is enabled.
                    if (this.IndexOf(args.Item) == -1) { this.Add(args.Item); }
                    break;
                case ExtList.ListEventActions.ListActionType.Change:
                    if (this.IndexOf(args.Item) > -1) { this.Changed(args.Item); }
                    break;
                default:
                    // Any other kind of change is handled by Reload rather than being applied item
                    // by item.
                    Reload();
                    break;
            }
        }

        public override void Add(LogMessage<SourceT> item)
        {
            base.Add(item);
            // Each line is flushed at once, and write errors are caught, so file output never
            // makes Add throw.
            if (File != null)
            {
                try
                {
                    File.WriteLine(item.ToString());
                    File.Flush();
                }
                catch { }
            }
        }
    }

    public class LogWriter<SourceT, OutputPanelT> : TextWriter where OutputPanelT : BasePanel
    {
        private LogMessage<SourceT> Current
        {
            get
            {
                // The pending message is created on the first write, so its timestamp marks when
                // the text started, not when the line ended.
                if (_Current == null) { _Current = new LogMessage<SourceT>("", Sender, false, CurrentTime(), Source); }

                return _Current;
            }
        }
        public LogMessageExtList<SourceT> Storage;

        public readonly object Sender;
        public delegate DateTime CurrentTimeProvider();

        protected SourceT _Source;
        public SourceT Source { get { return GetSource(); } set { SetSource(value); } }

        protected virtual SourceT GetSource()
        {
            return _Source;
        }
        protected virtual void SetSource(SourceT value)
        {
            _Source = value;
        }

        public static DateTime RealTimeCurrentTime()
        {
            return DateTime.Now;
        }
        /// <summary>
        /// Replaceable clock for new messages; it defaults to the real time.
        /// </summary>
        public CurrentTimeProvider CurrentTime = RealTimeCurrentTime;

        public LogWriter(object Sender, LogMessageExtList<SourceT> Storage)
        {
            this.Sender = Sender;
            this.Storage = Storage;
        }
        LogMessage<SourceT> _Current = null;
        Encoding m_encoding = null;
        public override Encoding Encoding
        {
            // Created on first use as UTF-16 little-endian without a byte order mark.
            get { return (m_encoding == null ? m_encoding = new UnicodeEncoding(false, false) : m_encoding); }
        }
        public override void Write(char value)
        {
            Write(value.ToString());
        }
        public override void Write(string value)
        {
            // Only text that ends with NewLine completes a message. For example, Write("abc")
            // followed by Write("def" + NewLine) gives one message "abcdef"; a line break in the
            // middle of a string stays inside the text.
            if (value == null) { return; }
            bool doFlush = value.EndsWith(NewLine);
            if (doFlush)
            {
                value = value.Substring(0, value.Length - NewLine.Length);
            }
            Current.Text += value;
            if (doFlush) { Flush(); }
            return;
        }
        public void Error(string Message)
        {
            // Pending normal text is flushed first so it does not merge into the error entry; the
            // second Flush then stores the error at once.
            Flush();
            _Current = new LogMessage<SourceT>(Message, Sender, true, CurrentTime(), Source);
            Flush();
            ActivateLogPanel();
        }
        public void Error(Exception ex)
        {
            Flush();
            // This constructor stamps DateTime.Now, so CurrentTime is not used for exception
            // entries.
            _Current = new LogMessage<SourceT>(ex, Sender, Source);
            Flush();
            ActivateLogPanel();
        }

        public static void ActivateLogPanel()
        {
            // The panel check is queued through Singleton<InvokeControl>.Instance.BeginInvoke. An
            // OutputPanelT is activated only when ViewManager finds none visible or the one it
            // finds is off screen. Any exception inside is swallowed.
            Singleton<InvokeControl>.Instance.BeginInvoke<Action>(() =>
            {
                try
                {
                    var panel = ViewManager.Manager.GetFirstVisible<OutputPanelT>();
                    if (panel == null || !ViewManager.IsOnScreen(panel))
                    {
                        ViewManager.Manager.Activate<OutputPanelT>();
                    }
                }
                catch { }
            });
        }

        public override void Flush()
        {
            // Default getter returns a logmessage when _Current is null, so we have to use the writeonly backing-store here.
            if (_Current == null) { return; }

            // The assert stops code-access permission demands made inside Storage.Add from walking
            // up to this writer's callers; RevertAssert in finally ends the assert even if Add
            // throws.
            SecurityPermission permission = new SecurityPermission(PermissionState.Unrestricted); permission.Assert(); try
            {
                Storage.Add(Current);
                // Clearing the backing field makes the next write start a new message.
                _Current = null;
            }
            finally { CodeAccessPermission.RevertAssert(); }
        }

        public override void Write(char[] buffer, int index, int count)
        {
            // Copies count characters starting at index into one string, so the newline check in
            // Write(string) sees the whole buffer at once.
            string buf = string.Empty;
            for (int i = 0; i < count; i++)
                buf += buffer[index + i].ToString();
            Write(buf);
            return;
        }
        public void Clear()
        {
            SecurityPermission permission = new SecurityPermission(PermissionState.Unrestricted); permission.Assert(); try
            {
                // Clears the shared Storage list, not only this writer's pending text, under the
                // same assert pattern as Flush.
                Storage.Clear();
            }
            finally { CodeAccessPermission.RevertAssert(); }
        }
    }
}
