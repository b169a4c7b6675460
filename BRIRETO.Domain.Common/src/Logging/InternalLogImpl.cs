/*
 * Writes log lines to a daily file through a background thread. WriteLine formats each message on
 * the caller's thread, records the thread name and timestamp in a LogItem, and queues it. The
 * 'Logger' thread dequeues items, and Process echoes them to the console and appends them to the
 * file, opening a new file when the date changes. Start must run before anything is written,
 * because WriteLine drops messages while stopped. Stop lets the thread drain the queue before it
 * closes the file.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using BRIRETO.Collections;
using BRIRETO.Collections.Queues;
using LanguageExt;

namespace BRIRETO.Domain.Common.Logging
{
    internal class InternalLogImpl : ILogImpl
    {
        /// <summary>
        /// Takes its thread name and timestamp in its constructor, which runs on the thread that
        /// calls WriteLine, not on the logger thread.
        /// </summary>
        private class LogItem
        {
            public readonly Severity Severity;
            public readonly string Message;
            public readonly string ThreadName;
            public readonly DateTime Timestamp;

            public LogItem(Severity severity, string message)
            {
                Severity = severity;
                Message = message;
                // Falls back to 'System #' plus the thread object's hash code when neither a
                // logical nor a managed thread name is set.
                ThreadName = String.IsNullOrEmpty(_CurrentLogicalThread) ? "System #" + Thread.CurrentThread.GetHashCode() : _CurrentLogicalThread;
                Timestamp = ExactTime.Now;
            }
        }

        /// <summary>
        /// Starts true, so writes before Start are dropped. It is volatile because the logger
        /// thread reads it in its loop while other threads set it.
        /// </summary>
        private volatile bool _stopped = true;
        private readonly SyncQueue<LogItem> _queue = new SyncQueue<LogItem>();
        private string _processName = string.Empty;
        private string _logPath = "Log";

        private TextWriter _writer;
        private DateTime _date;
        private Thread _thread;

        /// <summary>
        /// Prefers Log.CurrentLogicalThread and then the managed thread name; the result can be
        /// null or empty.
        /// </summary>
        private static string _CurrentLogicalThread
        {
            get
            {
                return string.IsNullOrEmpty(Log.CurrentLogicalThread) ? Thread.CurrentThread.Name : Log.CurrentLogicalThread;
            }
        }

        /// <summary>
        /// The path is stored even when the logger is already running, but the open file changes
        /// only when the next date change reopens it.
        /// </summary>
        public void Start(string path)
        {
            _logPath = path;
            if (!_stopped)
                return;
            var process = System.Diagnostics.Process.GetCurrentProcess();
            _processName = Path.GetFileNameWithoutExtension(process.MainModule.FileName);
            // If no file can be opened, _stopped stays true. The thread then finds nothing to do
            // and exits at once, and WriteLine drops messages.
            CreateFile(DateTime.Today);
            _thread = new Thread(ThreadProc) { IsBackground = true, Priority = ThreadPriority.BelowNormal, Name = "Logger" };
            _thread.Start();
        }

        /// <summary>
        /// Closes any current writer and opens an appending ASCII file named logPath\process plus
        /// yyyyMMdd plus '.log'. When opening throws, it retries with the suffixes _1 to _9, ten
        /// attempts in all.
        /// </summary>
        private void CreateFile(DateTime date)
        {
            if (_writer != null)
                _writer.Close();
            _date = date;
            if (!Directory.Exists(_logPath))
            {
                Directory.CreateDirectory(_logPath);
            }
            var path = _logPath + "\\" + _processName + _date.ToString("yyyyMMdd");
            var filename = path;
            var i = 0;
            while (i < 10)
            {                
                try
                {
                    _writer = new StreamWriter(filename + ".log", true, System.Text.Encoding.ASCII);
                    // A successful open marks the logger as running.
                    _stopped = false;
                }
                catch
                {
                    filename = String.Format("{0}_{1}", path, ++i);
                    continue;
                }
                return;
            }
            // Reached only after all ten attempts failed: the logger thread exits once the queue
            // is empty, and later WriteLine calls are dropped.
            _stopped = true;
        }

        public void Stop()
        {
            _stopped = true;
            // Joins only a thread that was started, because joining an unstarted thread throws.
            // Joining first lets queued items be written before the writer closes.
            if (_thread != null && (_thread.ThreadState & System.Threading.ThreadState.Unstarted) != System.Threading.ThreadState.Unstarted)
                _thread.Join();
            if (_writer != null)
            {
                _writer.Flush();
                _writer.Close();
            }
        }

        public void WriteLine(Severity severity, string format, params object[] args)
        {
            if (_stopped)
                return;
            try
            {
                // With no arguments the format string is used as is, so braces in plain messages
                // cannot throw.
                _queue.Enqueue(new LogItem(severity, args.Length == 0 ? format : String.Format(format, args)));
            }
            catch (Exception e)
            {
                try
                {
                    // A bad format string or bad arguments are replaced by a line that gives the
                    // error and the argument count.
                    _queue.Enqueue(new LogItem(severity, String.Format("log error {0} : format {1}, params {2}", e, format, args.Length)));
                }
                catch (Exception fe)
                {
                    // If even that fallback fails, the exception goes to Log.DumpException instead
                    // of the queue.
                    Log.DumpException(fe);
                }
            }
        }

        /// <summary>
        /// Skips the queue and writes at once on the caller's thread, tagged '&lt;LOG&gt;' and
        /// stamped with DateTime.Now.
        /// </summary>
        internal void WriteLineDirectly(Severity severity, string format, params object[] args)
        {
            Process(severity, string.Format(format, args), "<LOG>", DateTime.Now);
        }

        private void ThreadProc()
        {
            // Keeps running after Stop until the queue is empty, so queued lines are written.
            while (!_stopped || _queue.Count > 0)
            {
                try
                {
                    // Handles at most one item on each pass.
                    _queue.OptionDequeue(10).IfSome(logItem =>
                    {                                                    
                        Process(logItem.Severity, logItem.Message, logItem.ThreadName, logItem.Timestamp);
                    });
                }
                catch (Exception e)
                {
                    // Errors go to the console, followed by a short pause before the loop goes on.
                    Console.WriteLine("Log exception: {0}", e);
                    Thread.Sleep(100);
                }
            }
        }

        private void Process(Severity severity, string message, string threadName, DateTime timestamp)
        {
            try
            {
                // The console echo skips Dbg and Prf and needs Log.EnableConsoleOutput; the file
                // gets every severity.
                if (severity != Severity.Dbg && severity!=Severity.Prf && Log.EnableConsoleOutput)
                {
                    Console.WriteLine("{0:HH:mm}\t{1}\t{2}", timestamp, severity, message);
                }
                // Opens the file for the item's date whenever it differs from the open file's
                // date. An item stamped just after midnight opens the next day's file.
                if (_date.Date != timestamp.Date)
                {
                    CreateFile(timestamp.Date);
                }
                // Line breaks in the message become tabs so each entry takes one line, and
                // flushing after each line keeps the file current.
                _writer.WriteLine("{0:HH:mm:ss.fff}\t{1}\t{2}\t{3}", timestamp, severity, threadName, message.Replace('\r', '\t').Replace('\n', '\t'));
                _writer.Flush();                
            }
            catch (Exception e1)
            {
                Log.DumpException(e1);
            }
        }
    }
}
