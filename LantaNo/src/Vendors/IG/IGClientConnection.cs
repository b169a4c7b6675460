/*
 * Wraps one accepted TCP client as a line-oriented text channel, with a reader and an
 * auto-flushing writer over the same network stream. Send writes one line. Process loops over
 * incoming lines until the peer closes the stream, recording the time of each line and tracing it.
 * ReceiveAsync instead reads a single line into Data. Disconnect closes every layer the
 * constructor opened.
 */
using GarvaNor;
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Diagnostics;

namespace LantaNo.Vendors.IG
{
    class IGClientConnection
    {
        private Socket _connection;
        private TcpClient _client;
        private StreamWriter _writer;
        private StreamReader _reader;
        private NetworkStream _networkStream;
        private System.Net.EndPoint _remoteEndPoint;
        /// <summary>
        /// Stays at MinValue until Process reads its first line, so MinValue means that no line has
        /// arrived through Process.
        /// </summary>
        private DateTime _lastHit = DateTime.MinValue;
        /// <summary>
        /// Set only by ReceiveAsync; ReadLineAsync yields null at end of stream, so Data can be
        /// null after the peer closes.
        /// </summary>
        private string _data;

        public DateTime LastHit
        {
            get { return _lastHit; }
        }

        public string Data
        {
            get { return _data; }
        }

        public IGClientConnection(TcpClient AClient)
        {
            _client = AClient;
            _connection = AClient.Client;
            _networkStream = AClient.GetStream();
            _writer = new StreamWriter(_networkStream);
            _reader = new StreamReader(_networkStream);
            // Without AutoFlush, each WriteLine in Send could sit in the writer's buffer instead
            // of reaching the socket.
            _writer.AutoFlush = true;
            _remoteEndPoint = _connection.RemoteEndPoint;
            System.Diagnostics.Trace.WriteLine("IGClientConnection::IBClientConnection", "Connected: " + _remoteEndPoint.ToString()); ;
        }

        public bool Connected()
        {
            return _client.Connected;
        }


        /// <summary>
        /// Returns false only when the write throws; a null or disconnected client sends nothing
        /// and still returns true.
        /// </summary>
        public bool Send(string AData)
        {
            bool result = true;
            try
            {
                if (_client != null)
                {
                    if (_client.Connected)
                    {
                        _writer.WriteLine(AData);
                    }
                }
            }
            catch (Exception e)
            {
                result = false;
                Trace.WriteLine("IGClientConnection", "Send Exception: " +e.Message);
            }

            return result;
        }

        /// <summary>
        /// Returns void, so callers cannot await it; Data changes whenever the pending read
        /// completes, and failures are only traced.
        /// </summary>
        public async void ReceiveAsync()
        {
            try
            {
                _data = await _reader.ReadLineAsync();
            }
            catch (Exception e)
            {
                Trace.WriteLine("IGClientConnection::ReceiveAsync Exception: " + e.Message);
            }
        }

        public override string ToString()
        {
            return _remoteEndPoint.ToString();
        }

        /// <summary>
        /// Closes from the outermost wrapper inward: writer, reader, network stream, and then the
        /// client that owns the socket.
        /// </summary>
        public void Disconnect()
        {
            _writer.Close();
            _reader.Close();
            _networkStream.Close();
            _client.Close();

        }
        /// <summary>
        /// The loop ends when ReadLineAsync returns null (the peer closed) or when a read throws;
        /// both paths complete the task normally.
        /// </summary>
        public async Task Process()
        {
            try
            {

                while (true)
                {
                    string data = await _reader.ReadLineAsync();
                    if (data == null)
                        break;
                    _lastHit = System.DateTime.Now;

                    // Available counts bytes the socket holds that have not been read yet; it
                    // excludes data already buffered inside the StreamReader.
                    string trace = String.Format("IGClientConnection::Process {0}: {1}   ({2})", System.DateTime.Now.ToString("HH:mm:ss.fff"),data,_connection.Available);
                    Trace.WriteLine(trace);
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("IGClientConnection::Process Exception: " + e.Message);
            }
        }
    }
}
