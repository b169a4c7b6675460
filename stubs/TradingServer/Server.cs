// Part of the plain stand-in for the trading server, which can't be had here (see Program.cs): listeners, sessions, timers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using BRIRETO.Net;
using BRIRETO.ProtoSharp.Serialization;

namespace TradingServer
{
    /// <summary>
    /// The order server on 127.0.0.1:port and the price server on port + 1, as the client's state machines open them. All state is
    /// kept under one lock: the users with their accounts, orders, positions and balances, and one random walk per contract in use.
    /// </summary>
    internal sealed class Server : IDisposable
    {
        public readonly object Sync = new object();
        public readonly Catalog Catalog;
        public readonly RSACryptoServiceProvider Rsa = new RSACryptoServiceProvider(1024);
        public readonly Dictionary<string, Trader> Traders = new Dictionary<string, Trader>(StringComparer.OrdinalIgnoreCase);
        public readonly List<PriceSession> PriceSessions = new List<PriceSession>();
        public readonly List<OrderSession> OrderSessions = new List<OrderSession>();
        public Action<string> Log = Console.WriteLine;
        private readonly Dictionary<int, Walk> _walks = new Dictionary<int, Walk>();
        private readonly int _seed;
        private readonly TcpListener[] _listeners;
        private Timer _step, _heartbeat;
        private int _nextId = 1000;

        public Server(int port, IEnumerable<KeyValuePair<string, string>> users, string contractsPath, int seed)
        {
            Catalog = Catalog.Load(contractsPath, DateTime.UtcNow.Date);
            _seed = seed;
            var n = 0;
            foreach (var user in users)
            {
                n++;
                Traders[user.Key] = new Trader(this, n, user.Key, user.Value);
            }

            _listeners = new[] { new TcpListener(IPAddress.Loopback, port), new TcpListener(IPAddress.Loopback, port + 1) };
        }

        public int Port => ((IPEndPoint)_listeners[0].LocalEndpoint).Port;

        public void Start()
        {
            foreach (var l in _listeners) l.Start();
            Accept(_listeners[0], s => OrderSessions.Add(new OrderSession(this, s)));
            Accept(_listeners[1], s => PriceSessions.Add(new PriceSession(this, s)));
            _step = new Timer(_ => Guard("step", Step), null, 500, 500);
            _heartbeat = new Timer(_ => Guard("heartbeat", Heartbeat), null, 15000, 15000);
        }

        private void Accept(TcpListener listener, Action<Socket> open)
        {
            new Thread(() =>
            {
                while (true)
                {
                    Socket socket;
                    try
                    {
                        socket = listener.AcceptSocket();
                    }
                    catch (Exception)
                    {
                        return; // stopped
                    }

                    Guard("accept", () => open(socket));
                }
            }) { IsBackground = true, Name = "Accept " + listener.LocalEndpoint }.Start();
        }

        public void Guard(string what, Action action)
        {
            lock (Sync)
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Log($"{what}: {ex}");
                }
            }
        }

        public int NextId() => ++_nextId;

        public Walk Walk(Listed contract)
        {
            if (!_walks.TryGetValue(contract.Msg.ID, out var walk))
                _walks.Add(contract.Msg.ID, walk = new Walk(contract, _seed, DateTime.UtcNow,
                    contract.Msg.ContractKind == BRIRETO.Api.Values.Contracts.ContractKind.CustomCompound ? contract.Legs.Select(Walk).ToList() : null));
            return walk;
        }

        /// <summary>Each walk in use steps: subscribers get the new prices, working orders that became marketable fill.</summary>
        private void Step()
        {
            var now = DateTime.UtcNow;
            PriceSessions.RemoveAll(s => s.IsClosed);
            OrderSessions.RemoveAll(s => s.IsClosed);
            foreach (var walk in _walks.Values)
            {
                var tick = walk.Step(now);
                foreach (var s in PriceSessions) s.OnTick(walk, tick);
                foreach (var t in Traders.Values) t.OnPrice(walk);
            }
        }

        private void Heartbeat()
        {
            foreach (var s in PriceSessions) s.Heartbeat();
            foreach (var s in OrderSessions) s.Heartbeat();
        }

        public void Dispose()
        {
            _step?.Dispose();
            _heartbeat?.Dispose();
            foreach (var l in _listeners) l.Stop();
            lock (Sync)
            {
                foreach (var s in PriceSessions) s.Close("server stopped");
                foreach (var s in OrderSessions) s.Close("server stopped");
            }
        }
    }

    /// <summary>One client link over the project's framing (BRIRETO.Net): top-level messages in, top-level messages out.</summary>
    internal abstract class Session<TOut, TIn>
    {
        protected readonly Server Server;
        protected readonly SocketProtoClient<TOut, TIn> Link;
        protected Trader Trader;
        private DateTime _timestamp;
        private int _token;

        protected Session(Server server, Socket socket, Dictionary<int, Type> types)
        {
            Server = server;
            Link = new SocketProtoClient<TOut, TIn>(new GFSocket(socket),
                bytes => DeserializeMsg.DeserializeTopMsg<TIn>(id => types.TryGetValue(id, out var t) ? t : throw new InvalidOperationException($"Unknown message id {id}"),
                    new MessageReader(true, bytes.Length, bytes)));
            Link.NewMessageReceived += msg => server.Guard(GetType().Name, () => Handle(msg));
            Link.Disconnected += ex => server.Log($"{GetType().Name} {Trader?.Self.Name} closed: {ex.Message}");
            Link.StartSync(GetType().Name);
        }

        public bool IsClosed => Link.IsClosed;

        public void Send(TOut msg) => Link.WriteSync(msg);

        public void Heartbeat() => Link.WriteHeartbeat();

        public void Close(string reason) => Link.Close(reason);

        protected abstract void Handle(TIn msg);

        /// <summary>A fresh challenge: the client echoes its timestamp (whole milliseconds, as the wire carries them) and token.</summary>
        protected void NewChallenge(out byte[] modulus, out byte[] exponent, out DateTime timestamp, out int token)
        {
            var now = DateTime.UtcNow;
            _timestamp = timestamp = new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerMillisecond, DateTimeKind.Utc);
            _token = token = new Random().Next(1, int.MaxValue);
            var key = Server.Rsa.ExportParameters(false);
            modulus = key.Modulus;
            exponent = key.Exponent;
        }

        /// <summary>The user whose password and echoed challenge match, or why not.</summary>
        protected Trader LogOn(string user, string password, DateTime timestamp, int token, out BRIRETO.Api.Values.Users.FailReason reason)
        {
            reason = BRIRETO.Api.Values.Users.FailReason.InvalidLogin;
            if (timestamp != _timestamp || token != _token || _token == 0)
            {
                reason = BRIRETO.Api.Values.Users.FailReason.BadUserEnteredData;
                return null;
            }

            _token = 0;
            return user != null && Server.Traders.TryGetValue(user, out var trader) && trader.Password == password ? trader : null;
        }
    }
}
