/*
 * The output log of one sender (an indicator, a chart, the indicator library): Print lines are kept
 * until Flush (after each calculated bar) and then written as one message each; errors are written
 * at once. Messages go to the chart log storage through the UI thread.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Clients.Charts.Custom.Logs.Aspect;
using BRIRETO.Clients.Charts.Custom.Logs.Storage;
using BRIRETO.Clients.Charts.Panels;

namespace BRIRETO.Clients.Charts.Custom.Logs
{
    public class LogWriter
    {
        private ILogWriterAspect _aspect;
        private readonly object _sender;
        private readonly List<string> _pending = new List<string>();

        internal LogWriter(IChartLogStorage storage, object sender) : this(new InvokingLogWriterAspect(storage), sender) { }

        internal LogWriter(ILogWriterAspect aspect, object sender)
        {
            _aspect = aspect ?? throw new ArgumentNullException(nameof(aspect));
            _sender = sender;
        }

        /// <summary>The chart the sender runs on (a strategy's chart), when the sender is no chart itself.</summary>
        internal ChartPanel _SourceChart;

        /// <summary>Where the messages go: a strategy's back test logs into its own list, or nowhere.</summary>
        internal ILogWriterAspect Aspect
        {
            get => _aspect;
            set => _aspect = value ?? throw new ArgumentNullException(nameof(value));
        }

        private ChartPanel SourceChart => _SourceChart ?? _sender as ChartPanel;

        public void WriteLine(string text)
        {
            lock (_pending) _pending.Add(text);
        }

        public void Flush()
        {
            string[] lines;
            lock (_pending)
            {
                lines = _pending.ToArray();
                _pending.Clear();
            }
            foreach (var line in lines)
                _aspect.WriteLog(new LogMessage(line, _sender, false, _aspect.CurrentTime, SourceChart));
        }

        public void Error(Exception exception)
            => _aspect.WriteLog(new LogMessage(exception, _sender, SourceChart) { Timestamp = _aspect.CurrentTime });

        public void Error(string text)
            => _aspect.WriteLog(new LogMessage(text, _sender, true, _aspect.CurrentTime, SourceChart));

        public void Clear()
        {
            lock (_pending) _pending.Clear();
            _aspect.ClearLog();
        }
    }
}
