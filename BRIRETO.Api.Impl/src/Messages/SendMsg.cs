/*
 * Forwards messages upstream through the API message layer, either on the calling thread or queued
 * through the API invoker.
 */
using BRIRETO.Api.Impl.Layers;
using BRIRETO.Api.Impl.Threading;
using BRIRETO.Api.Msgs;

namespace BRIRETO.Api.Impl.Messages
{
    internal class SendMsg : ISendMsg
    {
        private readonly IApiInvoke _apiInvoke;
        private readonly ApiMessageLayer _apiLayer;

        public SendMsg(IApiInvoke apiInvoke, ApiMessageLayer apiLayer)
        {
            _apiInvoke = apiInvoke;
            _apiLayer = apiLayer;
        }

        public void Send(IMsg msg)
        {
            _apiLayer.SendUpstream(msg);
        }

        /// <summary>
        /// Returns as soon as the send is queued, and the actual send runs later on whatever thread
        /// the invoker uses.
        /// </summary>
        public void SendAsync(IMsg msg)
        {
            _apiInvoke.BeginInvoke(() => { Send(msg); });
        }
    }
}
