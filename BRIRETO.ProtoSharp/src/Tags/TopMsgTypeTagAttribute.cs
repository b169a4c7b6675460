using System;

namespace BRIRETO.ProtoSharp.Tags
{
    /// <summary>Type id written first in a top-level message (a frame on the wire).</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    public sealed class TopMsgTypeTagAttribute : Attribute
    {
        public TopMsgTypeTagAttribute(uint id)
        {
            ID = (int)id;
        }

        public int ID { get; }
    }
}
