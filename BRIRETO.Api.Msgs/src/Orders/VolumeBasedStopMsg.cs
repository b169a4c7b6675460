using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Orders
{
    public class VolumeBasedStopMsg
    {
        /// <summary>
        /// Volume that needs to be traded before the custom message
        /// is emitted and the execution is triggered.
        /// </summary>
        [Tag(1)] public int TriggerVolume;
    }
}
