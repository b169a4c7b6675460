// Stand-in for the ddfplus (Barchart) streaming client library, not served. Only the members the
// TraderBytes vendor (LantaNo's src/Vendors/TraderBytes) calls. No ddfplus server can be had here: when
// symbols are requested the connection goes Connecting -> Error and no quote is ever delivered.
using System;
using System.Collections.Generic;
using ddfplus.Net;

namespace ddfplus
{
    public enum ConnectionMode { Streaming, Polling }

    public enum Permission { Unknown, Delayed, RealTime }

    public static class Connection
    {
        public delegate void StatusChangeEventHandler(object sender, StatusChangeEventArgs e);

        public static event StatusChangeEventHandler StatusChange;
        public static Dictionary<string, object> Properties { get; } = new Dictionary<string, object>();
        public static string Server { get; set; }
        public static int Port { get; set; }
        public static string Username { get; set; }
        public static string Password { get; set; }
        public static ConnectionMode Mode { get; set; }
        public static Status Status { get; private set; } = Status.Disconnected;

        internal static void SetStatus(Status AStatus)
        {
            if (Status == AStatus) return;
            Status = AStatus;
            StatusChange?.Invoke(null, new StatusChangeEventArgs { NewStatus = AStatus });
        }

        // Starts a connection for the requested symbols; none can be made here.
        internal static void Open()
        {
            SetStatus(Status.Connecting);
            SetStatus(Status.Error);
        }

        public static void Close()
        {
            if (Status == Status.Disconnected) return;
            SetStatus(Status.Disconnecting);
            SetStatus(Status.Disconnected);
        }
    }

    public class Session
    {
        public double Open1 { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public double Last { get; set; }
        public double Previous { get; set; }
        public double Close1 { get; set; }
        public long Volume { get; set; }
        public int LastSize { get; set; }
        public double OpenInterest { get; set; }
    }

    public class Quote
    {
        public string Symbol { get; set; }
        public double Bid { get; set; }
        public double Ask { get; set; }
        public int BidSize { get; set; }
        public int AskSize { get; set; }
        public bool IsTrade { get; set; }
        public bool IsVolumeTrade { get; set; }
        public Permission Permission { get; set; }
        public DateTime Timestamp { get; set; }
        public Dictionary<string, Session> Sessions { get; } = new Dictionary<string, Session>();
    }

    public class Client
    {
        public class ErrorEventArgs : EventArgs { public string Description { get; set; } }
        public class NewQuoteEventArgs : EventArgs { public Quote Quote { get; set; } }
        public class NewMessageEventArgs : EventArgs { public string Message { get; set; } }
        public class NewTimestampEventArgs : EventArgs { public DateTime Timestamp { get; set; } }

        public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);
        public delegate void NewQuoteEventHandler(object sender, NewQuoteEventArgs e);
        public delegate void NewMessageEventHandler(object sender, NewMessageEventArgs e);
        public delegate void NewTimestampEventHandler(object sender, NewTimestampEventArgs e);

        public event ErrorEventHandler Error;
        public event NewQuoteEventHandler NewQuote;
        public event NewMessageEventHandler NewMessage;
        public event NewTimestampEventHandler NewTimestamp;

        string _symbols = "";

        // "SYM=sSB,..." requests; setting a non-empty list opens the connection.
        public string Symbols
        {
            get { return _symbols; }
            set
            {
                _symbols = value ?? "";
                if (_symbols.Length > 0) Connection.Open();
            }
        }
    }
}

namespace ddfplus.Net
{
    public enum Status { Disconnected, Connecting, Connected, Disconnecting, Retrying, Error }

    public class StatusChangeEventArgs : EventArgs
    {
        public Status NewStatus { get; set; }
    }
}
