using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace BRIRETO.Tests.LantaNo
{
    // Starts LantaNo.exe under mono (on the test run's Xvfb display) in a fresh folder whose
    // IniFiles hold the given settings, and talks to it over UDP as a charting client does.
    sealed class LantaNoRun : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "lantano-" + Guid.NewGuid().ToString("N"));
        public readonly List<string> Received = new List<string>();
        readonly UdpClient _client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        readonly int _listenPort;
        readonly Process _process;

        public LantaNoRun(params string[] AIniFiles)
        {
            Directory.CreateDirectory(Path.Combine(Dir, "IniFiles"));
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                _listenPort = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            File.WriteAllText(Path.Combine(Dir, "IniFiles", "UDPListener.ini"), "Port=" + _listenPort + "\n");
            for (int i = 0; i + 1 < AIniFiles.Length; i += 2)
                File.WriteAllText(Path.Combine(Dir, "IniFiles", AIniFiles[i]), AIniFiles[i + 1]);
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Path.GetDirectoryName(typeof(LantaNoRun).Assembly.Location), "LantaNo.exe") + "\"") { WorkingDirectory = Dir, UseShellExecute = false };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            _process = Process.Start(info);
        }

        public static int FreeTcpPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public int ClientPort { get { return ((IPEndPoint)_client.Client.LocalEndPoint).Port; } }

        public void Send(params string[] ALines)
        {
            byte[] data = Encoding.ASCII.GetBytes(string.Join("\r\n", ALines));
            _client.Send(data, data.Length, "127.0.0.1", _listenPort);
        }

        // The first packet from now on that matches, or null after the timeout.
        public string Receive(Func<string, bool> AMatch, int ASeconds = 15)
        {
            var until = DateTime.Now.AddSeconds(ASeconds);
            while (DateTime.Now < until)
            {
                _client.Client.ReceiveTimeout = Math.Max(1, (int)(until - DateTime.Now).TotalMilliseconds);
                var from = new IPEndPoint(IPAddress.Any, 0);
                string packet;
                try { packet = Encoding.UTF8.GetString(_client.Receive(ref from)); }
                catch (SocketException) { break; }
                Received.Add(packet);
                if (AMatch(packet)) return packet;
            }
            return null;
        }

        // CONNECT, repeated while LantaNo starts, until the feed's first packet comes back.
        public void Connect(string AFeed, params string[] AExtra)
        {
            var command = new[] { "type=connect", "feed=" + AFeed, "name=Tests", "port=" + ClientPort }.Concat(AExtra).ToArray();
            for (int i = 0; i < 40; i++)
            {
                Send(command);
                if (Receive(p => p.StartsWith("Feed=" + AFeed + "|"), 1) != null) return;
            }
            throw new TimeoutException("LantaNo did not answer CONNECT");
        }

        public void Dispose()
        {
            try
            {
                Send("type=shutdown");
                if (!_process.WaitForExit(10000)) _process.Kill();
            }
            finally
            {
                _client.Close();
                try { Directory.Delete(Dir, true); } catch (IOException) { }
            }
        }
    }
}
