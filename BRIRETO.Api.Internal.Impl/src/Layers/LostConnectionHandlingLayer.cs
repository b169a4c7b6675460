using BRIRETO.Api.Exceptions;
using BRIRETO.Api.Internal.Layers;
using BRIRETO.Api.Msgs;

namespace BRIRETO.Api.Internal.Impl.Layers
{
    // This needs to be at the bottom of all layers
    public class LostConnectionHandlingLayer: MessageLayer
    {
        public override int Priority => -99;

        public override void SendUpstream(IMsg msg)
        {
            try
            {
                base.SendUpstream(msg);
            }
            catch (LostConnectionException)
            {
            }
        }
    }
}
