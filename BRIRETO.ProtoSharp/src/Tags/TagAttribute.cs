using System;

namespace BRIRETO.ProtoSharp.Tags
{
    /// <summary>Wire field number of a public field; a field equal to its default (DefaultValue, else the type's default) is not written unless IsRequired.</summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public sealed class TagAttribute : Attribute
    {
        public TagAttribute(int number)
        {
            Number = number;
        }

        public int Number { get; }
        public bool IsRequired { get; set; }
        public object DefaultValue { get; set; }
    }
}
