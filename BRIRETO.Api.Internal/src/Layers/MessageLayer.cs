using System;
using BRIRETO.Api.Msgs;

namespace BRIRETO.Api.Internal.Layers {

    /// <summary>
    /// Abstract class that intercepts all outbound and inbound 'native' messages from/to the BRIRETO
    /// server.
    /// </summary>
    public abstract class MessageLayer : IDisposable {

        /// <summary>
        /// Link to the next message layer up, or the client API level.
        /// </summary>
        public MessageLayer DownstreamLayer { get; set; }

        /// <summary>
        /// Link to the next message layer down, or the connection layer.
        /// </summary>
        public MessageLayer UpstreamLayer { get; set; }

        public virtual int Priority => 0;

        /// <summary>
        /// Implement this method to intercept and inspect, modify or discard an outbound message.
        /// To pass the message to the next layer, you MUST call the base method, which will call
        /// the <see cref="DownstreamLayer"/>'s method.
        /// </summary>
        /// <param name="msg">Outbound message.</param>
        public virtual void SendDownstream(IMsg msg) => DownstreamLayer?.SendDownstream(msg);

        /// <summary>
        /// Implement this method to intercept and inspect, modify or discard an inbound message.
        /// To pass the message to the next layer, you MUST call the base method, which will call
        /// the <see cref="UpstreamLayer"/>'s method.
        /// </summary>
        /// <param name="msg">Inbound message.</param>
        public virtual void SendUpstream(IMsg msg) => UpstreamLayer?.SendUpstream(msg);

        /// <summary>
        /// Implement this method to pump main thread functionality regularly, such as
        /// sending queued outbound messages, heartbeat messages, request timeouts, etc.
        /// To pass control to the next layer, you MUST call the base method, which will call
        /// the <see cref="UpstreamLayer"/>'s method.
        /// Only the root layer in the chain should have its main pump thread active as a
        /// general rule.
        /// </summary>
        public virtual void MainThreadPump() => UpstreamLayer?.MainThreadPump();

        /// <summary>
        /// Initiates a connection to a BRIRETO server. This method should block until the connection
        /// completes or fails. The method should pass control to <see cref="UpstreamLayer"/>
        /// after or at the end of processing.
        /// </summary>
        public virtual void Connect() => UpstreamLayer?.Connect();

        /// <summary>
        /// Disconnects from the BRIRETO server.
        /// </summary>
        public virtual void Disconnect() => UpstreamLayer?.Disconnect();

        /// <summary>
        /// Called when the API instance is shutting down (deregistration from Registry). Performs
        /// any shutdown tasks including disposing any no-longer-used unmanaged resources.
        /// </summary>
        public virtual void Dispose() => UpstreamLayer?.Dispose();

    }
}
