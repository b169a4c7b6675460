// Stand-in for the M2Mqtt client library (uPLibrary.Networking.M2Mqtt), not served for net48.
// Only the members SSSchwabClass (LantaNo's src/Main.cs) calls. No MQTT broker can be had here: Connect
// and Publish fail with a message saying so; nothing is ever received.
using System;
using System.Security.Cryptography.X509Certificates;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace uPLibrary.Networking.M2Mqtt
{
    public enum MqttSslProtocols { None, SSLv3, TLSv1_0, TLSv1_1, TLSv1_2 }

    public class MqttClient
    {
        readonly string _host;
        readonly int _port;

        public MqttClient(string brokerHostName, int brokerPort, bool secure, X509Certificate caCert, X509Certificate clientCert, MqttSslProtocols sslProtocol)
        {
            _host = brokerHostName;
            _port = brokerPort;
        }

        public event EventHandler<MqttMsgPublishEventArgs> MqttMsgPublishReceived;
        public event EventHandler<MqttMsgUnsubscribedEventArgs> MqttMsgUnsubscribed;
        public event EventHandler<MqttMsgPublishedEventArgs> MqttMsgPublished;
        public event EventHandler<MqttMsgSubscribedEventArgs> MqttMsgSubscribed;
        public event EventHandler ConnectionClosed;

        public bool IsConnected { get { return false; } }

        public byte Connect(string clientId, string username, string password)
        {
            throw new InvalidOperationException(string.Format("M2Mqtt stand-in: no MQTT broker at {0}:{1}", _host, _port));
        }

        public ushort Publish(string topic, byte[] message)
        {
            throw new InvalidOperationException("M2Mqtt stand-in: not connected, cannot publish to " + topic);
        }

        public void Disconnect()
        {
        }
    }
}

namespace uPLibrary.Networking.M2Mqtt.Messages
{
    public class MqttMsgPublishEventArgs : EventArgs
    {
        public string Topic { get; set; }
        public byte[] Message { get; set; }
    }

    public class MqttMsgPublishedEventArgs : EventArgs { }
    public class MqttMsgSubscribedEventArgs : EventArgs { }
    public class MqttMsgUnsubscribedEventArgs : EventArgs { }

    public class MqttMsgConnack
    {
        public const byte CONN_ACCEPTED = 0x00;
    }
}
