// A plain stand-in for the trading server (order server and price server), which can't be had here. It listens on
// 127.0.0.1 only, speaks the project's own protocol (BRIRETO.Net framing, BRIRETO.ProtoSharp serializer, the
// BRIRETO.Api.Msgs.Price, BRIRETO.Api.Msgs.Order and BRIRETO.Api.Msgs messages) with the handshake the client's
// connection code expects, and answers from its own small state: users from the command line, one account each,
// contracts from contracts.txt, prices from a seeded random walk per contract, orders filled at the walk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace TradingServer
{
    internal static class Program
    {
        private const string Usage =
            "TradingServer [--port P] [--user name:password]... [--contracts file] [--seed N]\n" +
            "  order server on 127.0.0.1:P (default 9200), price server on P+1; default user demo:demo;\n" +
            "  contracts from contracts.txt beside the program; the walks are seeded with N (default 1).";

        private static int Main(string[] args)
        {
            var port = 9200;
            var seed = 1;
            var users = new List<KeyValuePair<string, string>>();
            var contracts = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "contracts.txt");
            try
            {
                for (var i = 0; i < args.Length; i++)
                {
                    var value = i + 1 < args.Length ? args[i + 1] : throw new ArgumentException("missing value of " + args[i]);
                    switch (args[i++])
                    {
                        case "--port":
                            port = int.Parse(value);
                            break;
                        case "--seed":
                            seed = int.Parse(value);
                            break;
                        case "--contracts":
                            contracts = value;
                            break;
                        case "--user":
                            var split = value.IndexOf(':');
                            if (split <= 0) throw new ArgumentException("--user takes name:password");
                            users.Add(new KeyValuePair<string, string>(value.Substring(0, split), value.Substring(split + 1)));
                            break;
                        default:
                            throw new ArgumentException("unknown option " + args[i - 1]);
                    }
                }
            }
            catch (Exception ex) when (ex is ArgumentException || ex is FormatException)
            {
                Console.Error.WriteLine(ex.Message + "\n" + Usage);
                return 1;
            }

            if (users.Count == 0) users.Add(new KeyValuePair<string, string>("demo", "demo"));
            using (var server = new Server(port, users, contracts, seed))
            {
                server.Start();
                Console.WriteLine($"Stand-in trading server: orders on 127.0.0.1:{server.Port}, prices on 127.0.0.1:{server.Port + 1}; Ctrl+C stops it.");
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                stop.WaitOne();
            }

            return 0;
        }
    }
}
