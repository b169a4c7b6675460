using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using BRIRETO.Api.Msgs.Price;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Msgs.Price.Sent.Connection;
using BRIRETO.Net;
using BRIRETO.ProtoSharp.Serialization;
using Xunit;

namespace BRIRETO.Tests.Net
{
    public class FramingTests
    {
        static T ReadTop<T>(Type type, byte[] bytes) => DeserializeMsg.DeserializeTopMsg<T>(id => type, new MessageReader(true, bytes.Length, bytes));

        // The client's link (as BRIRETO.Api.Impl opens it) against a bare server socket on loopback: frames both ways, a heartbeat,
        // AES on both sides, and the close seen by the client.
        [Fact]
        public void ClientAndServerExchangeEncryptedFramesAndHeartbeats()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            clientSocket.Connect((IPEndPoint)listener.LocalEndpoint);
            var server = new ProtoSocket(new PacketSocket(new GFSocket(listener.AcceptSocket())));
            listener.Stop();

            var client = new SocketProtoClient<IPriceRequestMsg, IPriceResponseMsg>(new GFSocket(clientSocket),
                bytes => ReadTop<IPriceResponseMsg>(typeof(QuoteMsg), bytes));
            var aes = Aes.Create();
            client.SetCryptoProvider(aes);
            server.SetCryptoProvider(aes);
            var received = new BlockingCollection<IPriceResponseMsg>();
            var closed = new ManualResetEventSlim();
            client.NewMessageReceived += received.Add;
            client.Disconnected += _ => closed.Set();
            client.StartSync("test");

            client.WriteSync(new OpenSessionMsg { ProtocolVersion = "2.0" });
            client.WriteHeartbeat();
            var open = server.Read(bytes => ReadTop<IPriceRequestMsg>(typeof(OpenSessionMsg), bytes));
            Assert.Equal("2.0", ((OpenSessionMsg)open.IfNone(() => null)).ProtocolVersion);
            Assert.True(server.Read(bytes => bytes).IsNone);

            server.Write<IPriceResponseMsg>(new QuoteMsg { ContractID = 42, LastPrice = 1.5 }, SerializeMsg<IPriceResponseMsg>.Serialize);
            Assert.True(received.TryTake(out var msg, TimeSpan.FromSeconds(10)));
            var quote = Assert.IsType<QuoteMsg>(msg);
            Assert.Equal((42, 1.5), (quote.ContractID, quote.LastPrice.Value));

            server.Close();
            Assert.True(closed.Wait(TimeSpan.FromSeconds(10)));
            Assert.True(client.IsClosed);
        }
    }
}
