/*
 * A message layer with the lowest possible int priority. Its downstream step only raises
 * MessageSentDownstream with the message, and does nothing when no handler is attached.
 */
using System;
using BRIRETO.Api.Internal.Layers;
using BRIRETO.Api.Msgs;

namespace BRIRETO.Api.Impl.Layers
{
    class ApiMessageLayer : MessageLayer
    {
        public override int Priority => Int32.MinValue;

        public event Action<IMsg> MessageSentDownstream;

        public override void SendDownstream(IMsg msg)
        {
            MessageSentDownstream?.Invoke(msg);
        }
    }
}
