using System;

namespace BRIRETO.ProtoSharp.Tags
{
    /// <summary>Type id that tells apart the classes written into a field typed by an interface or base class.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    public sealed class MsgTypeTagAttribute : Attribute
    {
        public MsgTypeTagAttribute(uint id)
        {
            ID = (int)id;
        }

        public int ID { get; }
    }
}
