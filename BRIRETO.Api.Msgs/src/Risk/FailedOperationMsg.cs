using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Risk
{
    /// <summary>
    /// Represents and operation that has failed.
    /// </summary>
    public class FailedOperationMsg
    {
        /// <summary>GUID of failed operation.</summary>
        [Tag(1)]
        public string GUID;

        /// <summary>Description/reason of failed operation.</summary>
        [Tag(2)]
        public string FailureMessage;
    }
}
