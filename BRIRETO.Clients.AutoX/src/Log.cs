/*
 * Represents one AutoX log entry, built from a capture message or its separate fields plus an
 * optional order and a level. Each instance takes the next value of a static counter as its ID,
 * and CompareTo orders by that ID, so sorting gives creation order. Write emits the entry as a
 * single tab-separated line of ten columns.
 */
using System;
using System.IO;
using BRIRETO.Api;
using BRIRETO.Api.Orders;
using BRIRETO.Clients.AutoX.TS;


namespace BRIRETO.Clients.AutoX
{
    public class Log : IComparable<Log>
    {
        /// <summary>
        /// Shared by all entries and post-incremented by the ID initializer, so the first entry
        /// gets ID 0, the next 1, and so on.
        /// </summary>
        public static  int                             counter;

        public readonly string                         TSOrderDescription = string.Empty;
        /// <summary>
        /// Stays empty when no order is given; otherwise it holds the order's text at construction,
        /// whereas Write reads the order's text again at write time.
        /// </summary>
        public readonly string                         SnapshotOrder = string.Empty;

        public readonly string                         Signal = string.Empty;
        public readonly string                         Workspace = string.Empty;
        public readonly string                         Interval = string.Empty;
        public readonly ReportType                     ReportType = ReportType.None;

        public readonly IOrder                         Order;
        public readonly string                         Message = string.Empty;
        public readonly LogLevel                       Level;
        /// <summary>
        /// Falls back to the symbol from the capture message when the entry has no order.
        /// </summary>
        public          string                         Contract { get { return Order == null ? TSSymbol : Order.Contract.Symbol; } }
        /// <summary>
        /// Set by the field initializer when the entry is created.
        /// </summary>
        public readonly DateTime                       Timespan = DateTime.Now;
        public readonly string                         TSSymbol = string.Empty;
        public readonly int                            ID = counter ++;

        /// <summary>
        /// Takes every descriptive field from msg, so msg must not be null.
        /// </summary>
        public Log(TSMessage msg, IOrder order, string message, LogLevel level)
        : this(msg.ReportType, msg.Workspace, msg.Interval, msg.Signal, msg.TSOrder, order, message, level, msg.Symbol)
        { }

        public Log(ReportType reportType, string workspace, string interval, string signal, string tsOrderDescription, IOrder order, string message, LogLevel level, string tsSymbol)
        {
            this.ReportType                = reportType;
            this.Workspace                 = workspace;
            this.Interval                  = interval;
            this.Signal                    = signal;
            this.TSOrderDescription        = tsOrderDescription;
            this.Order                     = order;
            this.Message                   = message;
            this.Level                     = level;
            this.TSSymbol                  = tsSymbol;
            if (order != null)
                this.SnapshotOrder         = order.ToString();
        }

        public void Write(StreamWriter writer)
        {
            // Columns are time, level, message, order description, order ID, order text, signal,
            // interval, report type, workspace. With no order, the ID column is 0 and the order
            // column is empty.
            writer.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}",
                Timespan.ToString("MM/dd HH:mm:ss.fff"), Level, Message, TSOrderDescription,
                Order?.ID.Value ?? 0, Order?.ToString() ?? string.Empty, // Order may theorically become destroyed
                Signal, Interval, ReportType, Workspace);
        }

        public int CompareTo(Log other)
        {
            // A null other throws NullReferenceException.
            return ID.CompareTo(other.ID);
        }
    }
}
