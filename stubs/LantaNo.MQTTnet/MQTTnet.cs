// Stand-in for MQTTnet 4 with MQTTnet.Extensions.ManagedClient, not served for net48. Only the
// members SSCannonClass calls. No MQTT server can be had here: StartAsync reports the connect as
// failed (ConnectingFailedAsync) and the client never connects.
using System;
using System.Text;
using System.Threading.Tasks;
using MQTTnet.Client;
using MQTTnet.Extensions.ManagedClient;
using MQTTnet.Protocol;

namespace MQTTnet
{
    public class MqttFactory
    {
        public IManagedMqttClient CreateManagedMqttClient()
        {
            return new ManagedMqttClient();
        }
    }

    public class MqttApplicationMessage
    {
        public string Topic { get; set; }
        public byte[] Payload { get; set; }

        public string ConvertPayloadToString()
        {
            return Payload == null ? null : Encoding.UTF8.GetString(Payload);
        }
    }
}

namespace MQTTnet.Protocol
{
    public enum MqttQualityOfServiceLevel { AtMostOnce, AtLeastOnce, ExactlyOnce }
}

namespace MQTTnet.Client
{
    public class MqttClientOptions
    {
        public string Server { get; set; }
        public string ClientId { get; set; }
        public string Credentials { get; set; }
        public bool CleanSession { get; set; }
        public bool Tls { get; set; }
    }

    public class MqttClientOptionsBuilder
    {
        readonly MqttClientOptions _options = new MqttClientOptions();

        public MqttClientOptionsBuilder WithWebSocketServer(string uri) { _options.Server = uri; return this; }
        public MqttClientOptionsBuilder WithClientId(string value) { _options.ClientId = value; return this; }
        public MqttClientOptionsBuilder WithCredentials(string username) { _options.Credentials = username; return this; }
        public MqttClientOptionsBuilder WithCleanSession(bool value) { _options.CleanSession = value; return this; }
        public MqttClientOptionsBuilder WithTls() { _options.Tls = true; return this; }
        public MqttClientOptions Build() { return _options; }
    }

    public class MqttApplicationMessageReceivedEventArgs : EventArgs
    {
        public MqttApplicationMessage ApplicationMessage { get; set; }
    }

    public class MqttClientConnectedEventArgs : EventArgs { }
    public class MqttClientDisconnectedEventArgs : EventArgs { }
}

namespace MQTTnet.Extensions.ManagedClient
{
    public class ManagedMqttClientOptions
    {
        public MqttClientOptions ClientOptions { get; set; }
    }

    public class ManagedMqttApplicationMessage
    {
        public MqttApplicationMessage ApplicationMessage { get; set; }
    }

    public class ApplicationMessageProcessedEventArgs : EventArgs
    {
        public ManagedMqttApplicationMessage ApplicationMessage { get; set; }
    }

    public class ConnectingFailedEventArgs : EventArgs
    {
        public ConnectingFailedEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
    }

    public interface IManagedMqttClient : IDisposable
    {
        bool IsConnected { get; }
        event Func<MqttClientConnectedEventArgs, Task> ConnectedAsync;
        event Func<MqttClientDisconnectedEventArgs, Task> DisconnectedAsync;
        event Func<ConnectingFailedEventArgs, Task> ConnectingFailedAsync;
        event Func<EventArgs, Task> ConnectionStateChangedAsync;
        event Func<MqttApplicationMessageReceivedEventArgs, Task> ApplicationMessageReceivedAsync;
        event Func<ApplicationMessageProcessedEventArgs, Task> ApplicationMessageProcessedAsync;
        Task StartAsync(ManagedMqttClientOptions options);
        Task StopAsync(bool cleanDisconnect = true);
        Task SubscribeAsync(string topic, MqttQualityOfServiceLevel qualityOfServiceLevel);
        Task EnqueueAsync(string topic, string payload, MqttQualityOfServiceLevel qualityOfServiceLevel);
    }

    class ManagedMqttClient : IManagedMqttClient
    {
        public bool IsConnected { get { return false; } }
        public event Func<MqttClientConnectedEventArgs, Task> ConnectedAsync;
        public event Func<MqttClientDisconnectedEventArgs, Task> DisconnectedAsync;
        public event Func<ConnectingFailedEventArgs, Task> ConnectingFailedAsync;
        public event Func<EventArgs, Task> ConnectionStateChangedAsync;
        public event Func<MqttApplicationMessageReceivedEventArgs, Task> ApplicationMessageReceivedAsync;
        public event Func<ApplicationMessageProcessedEventArgs, Task> ApplicationMessageProcessedAsync;

        public async Task StartAsync(ManagedMqttClientOptions options)
        {
            var failed = ConnectingFailedAsync;
            var error = new InvalidOperationException("MQTTnet stand-in: no MQTT server at " + options?.ClientOptions?.Server);
            if (failed != null) await failed(new ConnectingFailedEventArgs(error));
        }

        public Task StopAsync(bool cleanDisconnect = true) { return Task.CompletedTask; }

        public Task SubscribeAsync(string topic, MqttQualityOfServiceLevel qualityOfServiceLevel)
        {
            throw new InvalidOperationException("MQTTnet stand-in: not connected, cannot subscribe to " + topic);
        }

        public Task EnqueueAsync(string topic, string payload, MqttQualityOfServiceLevel qualityOfServiceLevel)
        {
            throw new InvalidOperationException("MQTTnet stand-in: not connected, cannot publish to " + topic);
        }

        public void Dispose() { }
    }
}
