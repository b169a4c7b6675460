/*
 * Sent logon request with user name, password, optional client and platform details, the Timestamp
 * and Token pair also found in PriceAuthChallengeMsg, and flags for kicking an existing session
 * and API features.
 */
using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Values.Config;

namespace BRIRETO.Api.Msgs.Price.Sent.Connection
{
    [TopMsgTypeTag(PriceMsgIDs.PriceLogonRequest)]
    public class PriceLogonRequest : IPriceRequestMsg
    {
        [Tag(1)]
        public string UserName;

        /// <summary>
        /// The only field here marked Sensitive, alongside its required tag 2.
        /// </summary>
        [Sensitive]
        [Tag(2)]
        public string Password;

        [Tag(3, IsRequired = false, DefaultValue = null)]
        public string ClientVersion;

        [Tag(4, IsRequired = false, DefaultValue = null)]
        public string APIVersion;

        [Tag(5, IsRequired = false, DefaultValue = null)]
        public string FrameworkVersion;

        [Tag(6, IsRequired = false, DefaultValue = null)]
        public int BrandId;

        [Tag(7, IsRequired = false)]
        public string OSVersion = null;

        [Tag(8, IsRequired = false)]
        public string AppID = null;

        [Tag(9)]
        public System.DateTime Timestamp;
        
        [Tag(10)]
        public int Token;

        /// <summary>
        /// Optional and false on a new instance; MachineId at tag 100 is optional too.
        /// </summary>
        [Tag(11, IsRequired = false, DefaultValue = false)]
        public bool KickExisting = false;

        [Tag(99, IsRequired = false, DefaultValue = APIFeatures.All)]
        public APIFeatures Features;

        [Tag(100, IsRequired = false)]
        public string MachineId;
    }
}
