/*
 * Forwards formatted log lines to a pluggable ILogImpl. The default implementation queues each
 * entry and writes it on a background "Logger" thread into a file named by process and day.
 * Log.WriteLine drops performance entries unless they are enabled and catches failures from the
 * implementation, reporting them through DumpException, which refuses to re-enter itself. The
 * default implementation accepts entries only after Start succeeds. Entries are stamped with the
 * caller's logical thread name and an ExactTime timestamp when they are queued, not when they are
 * written. Per-thread context stacks let callers push a value for a using-scope and read the
 * latest value by name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using BRIRETO.Collections.Queues;
using BRIRETO.Collections.Dictionaries;

namespace BRIRETO.Domain.Common {

    #region Type definitions

    public interface ILogImpl {
        void Start(string path);
        void Stop();
        void WriteLine(Severity severity, string format, params object[] args);
    }

    /// <summary>
    /// Log.WriteLine filters only Prf; Process also keeps Dbg off the console.
    /// </summary>
    public enum Severity {
        N_A,
        Prf,
        Dbg,
        Inf,
        Wrn,
        Err,
        Crt
    }

    public class Log {

        /// <summary>
        /// Each thread holds its own value; when it is null or empty, LogItem falls back to the OS
        /// thread name, then to a "System #" label built from the thread's hash code.
        /// </summary>
        [ThreadStatic]
        public static string CurrentLogicalThread;
        public static bool ConsoleOutput = true;

        /// <summary>
        /// The default implementation starts in the stopped state, so WriteLine calls made before
        /// Start are silently dropped.
        /// </summary>
        private static ILogImpl _logImpl = new InternalLogImpl();
        public static bool WritePerformanceInfo = false;
        private Log () {    }

        [ThreadStatic]
        private static Context _threadContext;
        /// <summary>
        /// A field initializer on a ThreadStatic field would not run for every thread, so each
        /// thread gets its Context lazily here.
        /// </summary>
        public static Context ThreadContext {
            get {
                return (_threadContext != null) ? _threadContext : (_threadContext = new Context());
            }
        }

        public class Context {
            public CreatingDictionary<string, LogStack> Stacks = new CreatingDictionary<string, LogStack>((string prop) =>
                                        {
                                            return new LogStack();
                                        });
            /// <summary>
            /// Lookup is by the type's simple Name, so same-named types from different namespaces
            /// share a stack. For a value type such as int, default(T) boxes to 0 when nothing is
            /// pushed, so the cast does not fail.
            /// </summary>
            public T Current<T>() {
                var val = Current(typeof(T).Name);
                    if (val == null)
                        val = default(T);
                return (T)val;
            }
            /// <summary>
            /// A name with no stack, or an empty stack, yields null.
            /// </summary>
            public object Current(string propName) {
                LogStack ret = null;
                if (!Stacks.TryGetValue(propName, out ret))
                    return null;
                return ret.Peek();
            }
        }

        public class LogStack {
            private readonly Stack<StackFrame> _items = new Stack<StackFrame>();
            /// <summary>
            /// Disposing the returned frame pops back to the depth recorded at push time. Pushing A
            /// at depth 0 and then B at depth 1, then disposing A's frame, pops both and leaves the
            /// stack empty.
            /// </summary>
            public IDisposable Push(object val) {
                return new StackFrame(_items, val);
            }
            public object Pop() {
                if (_items.Count > 0)
                    return _items.Pop().Item;
                else
                    return null;
            }
            public object Peek() {
                if (_items.Count > 0)
                    return _items.Peek().Item;
                else
                    return null;
            }
            public override string ToString() {
                var item = Peek();
                return item != null ? item.ToString() : "<NULL>";
            }

            /// <summary>
            /// As a struct, the pushed copy and the returned copy hold the same stack and depth.
            /// Disposing twice does nothing more, because the loop stops once Count is at or below
            /// the depth.
            /// </summary>
            struct StackFrame : IDisposable {
                public readonly object Item;
                private readonly Stack<StackFrame> _stack;
                private readonly int _depth;
                internal StackFrame(Stack<StackFrame> stack, object item) {
                    Item = item;
                    _stack = stack;
                    _depth = stack.Count;
                    stack.Push(this);
                }
                public void Dispose() {
                    while (_stack.Count > _depth)
                        _stack.Pop();
                }
            }
        }

     


        /// <summary>
        /// This reentry guard is a plain static, shared by all threads.
        /// </summary>
        static bool _dumpException;
        /// <summary>
        /// The old implementation is stopped before it is replaced. The new one is not started
        /// here, so Start must follow.
        /// </summary>
        public static void Initialize(ILogImpl logImpl) {
            if (logImpl == null)
                throw new ArgumentNullException("logImpl");
            _logImpl.Stop();
            _logImpl = logImpl;
        }
        public static void Start() {
            Start("Log");
        }
        public static void Start(string path) {
            _logImpl.Start(path);
        }
        public static void Stop() {
            _logImpl.Stop();
        }

        public static void WriteLine(string format, params object[] args) {
            WriteLine(Severity.Dbg, format, args);
        }

        /// <summary>
        /// Exceptions from the implementation never reach the caller; they go to DumpException
        /// instead.
        /// </summary>
        public static void WriteLine(Severity severity, string format, params object[] args) {
            if (severity != Severity.Prf || WritePerformanceInfo)
                try {
                    _logImpl.WriteLine(severity, format, args);
                } catch (Exception ex) {
                    DumpException(ex);
                }
        }
        public static void WriteExceptionReport(string message) {
            WriteExceptionReport(message, string.Empty);
        }
        /// <summary>
        /// The composed text is passed as the format with no arguments, so the internal
        /// implementation writes it verbatim and braces in the message cannot break formatting.
        /// </summary>
        public static void WriteExceptionReport(string message, string details) {
            details = string.IsNullOrEmpty(details) ? string.Empty : "Details: " + details;
            WriteLine(Severity.Err, "ExceptionReport: " + message.Trim() + " " + details);
        }

        private static string _CurrentLogicalThread{
          get{
             return string.IsNullOrEmpty(CurrentLogicalThread) ? Thread.CurrentThread.Name : CurrentLogicalThread;
          } 
        } 

        /// <summary>
        /// The flag is set before reporting, so a failure inside the report that comes back here
        /// returns at once instead of recursing. The internal implementation is bypassed to its
        /// synchronous path, so the report does not rely on the queue.
        /// </summary>
        private static void DumpException(Exception ex) {
            if (_dumpException)
                return;
            _dumpException = true;
            try {
                if (_logImpl is InternalLogImpl)
                    ((InternalLogImpl)_logImpl).WriteLineDirectly(Severity.Err, "Log exception: {0}", ex);
                else
                    WriteLine(Severity.Err, "Log exception: {0}", ex);
            } catch {
            } finally {
                _dumpException = false;
            }
        }

        internal class InternalLogImpl : ILogImpl {
            private readonly SyncQueue<LogItem> _queue = new SyncQueue<LogItem>();
            private TextWriter _writer;
            private DateTime _date;
            private string _procName = string.Empty;
            private string _logpath = "Log";
            private volatile bool _stopped = true;
            private Thread _thread;

            /// <summary>
            /// A new path is stored even while running, but it takes effect only at the next
            /// CreateFile, such as a day rollover.
            /// </summary>
            public void Start(string path) {
                _logpath = path;
                if (!_stopped)
                    return;
                var proc = System.Diagnostics.Process.GetCurrentProcess();
                _procName = System.IO.Path.GetFileNameWithoutExtension(proc.MainModule.FileName);

                CreateFile(DateTime.Today);
                _thread = new Thread(ThreadProc) {
                    IsBackground = true,
                    Priority = ThreadPriority.BelowNormal,
                    Name = "Logger"
                };
                _thread.Start();
            }
            /// <summary>
            /// Appends to path\&lt;process&gt;&lt;yyyyMMdd&gt;.log. If opening fails, it tries
            /// names with _1 through _9. Trace: base.log fails, then base_1.log, and so on; if
            /// base_9 fails, order reaches 10 and logging stays stopped. ASCII encoding turns
            /// non-ASCII characters into '?'.
            /// </summary>
            private void CreateFile(DateTime date) {
                if (_writer != null)
                    _writer.Close();
                _date = date;
                if (!Directory.Exists(_logpath))
                    Directory.CreateDirectory(_logpath);

                string basename = _logpath + "\\" + _procName + _date.ToString("yyyyMMdd");
                string filename = basename;
                int order = 0;
                while (order < 10)
                    try {
                        _writer = new StreamWriter(filename + ".log", true, Encoding.ASCII);
                        _stopped = false;
                        break;
                    } catch {
                        filename = string.Format("{0}_{1}", basename, ++order);
                    }
                if (order == 10)
                    _stopped = true;
            }

            /// <summary>
            /// The flag is cleared first, so ThreadProc drains the queue and exits. Join waits for
            /// that drain, and it is skipped for a thread that was never started, which Join would
            /// reject.
            /// </summary>
            public void Stop() {
                _stopped = true;
                if (_thread != null && (_thread.ThreadState & System.Threading.ThreadState.Unstarted) != System.Threading.ThreadState.Unstarted)
                    _thread.Join();
                if (_writer != null) {
                    _writer.Flush();
                    _writer.Close();
                    _writer = null;
                }
            }
            /// <summary>
            /// Formatting runs on the caller's thread. If it throws, a substitute entry records the
            /// exception, the raw format and the argument count.
            /// </summary>
            public void WriteLine(Severity severity, string format, params object[] args) {
                if (_stopped)
                    return;
                try {
                    var str = (args.Length == 0 ? format : string.Format(format, args));
                    _queue.Enqueue(new LogItem(severity, str));
                } catch (Exception ex) {
                    try {
                        _queue.Enqueue(new LogItem(severity, string.Format("log error {0} : format {1}, params {2}", ex, format, args.Length)));
                    } catch (Exception ex2) {
                        DumpException(ex2);
                    }
                }
            }

            /// <summary>
            /// Thread name and timestamp are captured here, on the caller's thread, because
            /// ThreadProc runs on the Logger thread, whose logical name differs.
            /// </summary>
            private class LogItem {
                public readonly Severity Severity;
                public readonly string Message;
                public readonly string ThreadName;
                public readonly DateTime Timestamp;
                public LogItem(Severity severity, string message) {
                    Severity = severity;
                    Message = message;
                    ThreadName = _CurrentLogicalThread;
                    if (string.IsNullOrEmpty(ThreadName))
                        ThreadName = "System #" + Thread.CurrentThread.GetHashCode();
                    Timestamp = ExactTime.Now;
                }
            }

            /// <summary>
            /// Writes synchronously with thread tag "&lt;LOG&gt;" and the wall-clock time.
            /// </summary>
            internal void WriteLineDirectly(Severity severity, string format, params object[] args) {
                Process(severity, string.Format(format, args), "<LOG>", DateTime.Now);
            }

            /// <summary>
            /// The loop keeps running after Stop until the queue is empty. A null from Dequeue is
            /// skipped, and after an error the 100 ms sleep keeps the loop from spinning.
            /// </summary>
            private void ThreadProc() {
                while (!_stopped || _queue.Count > 0)
                    try {
                        var item = _queue.Dequeue(10);
                        if (item != null)
                            Process(item.Severity, item.Message, item.ThreadName, item.Timestamp);
                    } catch (Exception x) {
                        System.Console.WriteLine("Log exception: {0}", x);
                        Thread.Sleep(100);
                    }
            }
            /// <summary>
            /// The console gets short HH:mm lines; the file gets millisecond time, severity and
            /// thread name. CR and LF become tabs, so each entry stays on one file line. An item
            /// stamped just after midnight opens the next day's file before it is written.
            /// </summary>
            private void Process(Severity severity, string message, string tname, DateTime timestamp) {
                try {
                    if (severity != Severity.Dbg && severity != Severity.Prf && ConsoleOutput)
                        Console.WriteLine(string.Format("{0:HH:mm}\t{1}\t{2}", timestamp, severity, message));
                    if (_date.Date != timestamp.Date)
                        CreateFile(timestamp.Date);
                    _writer.WriteLine(string.Format("{0:HH:mm:ss.fff}\t{1}\t{2}\t{3}", timestamp, severity, tname,
                                                                            message.Replace('\r', '\t').Replace('\n', '\t')));
                    _writer.Flush();
                } catch (Exception ex) {
                    DumpException(ex);
                }
            }
        }
    }

    /// <summary>
    /// Timestamps come from a Stopwatch added to a wall-clock reference, which gives finer steps
    /// than DateTime.Now. With reference 12:00:00.000 and 1.234 s elapsed, Now returns
    /// 12:00:01.234.
    /// </summary>
    public static class ExactTime {
        private static DateTime _reftime;
        private static readonly Stopwatch sw;

        static ExactTime () {
            sw = new Stopwatch();
            _reftime = DateTime.Now;
            sw.Start();
        }

        public static DateTime  Now {
            get {
              lock (sw) {
               // Once more than a minute has elapsed, the reference is re-read and the stopwatch
               // restarted, so drift from the wall clock stays bounded. The lock keeps the
               // reference and the stopwatch consistent across threads.
               if (sw.Elapsed > TimeSpan.FromMinutes(1)){
               	  _reftime =  DateTime.Now;
                  sw.Reset();
                  sw.Start();
                  return _reftime;
               }
               return _reftime + sw.Elapsed;
              }
            }
        }
    }
    #endregion
}
