using System;

namespace BRIRETO.Clients.WinForms.Classes.Autochartist
{
    /// <summary>
    /// Indicates that the property or field is used for partial-comparison.
    /// See <see cref="PartialComparable{T}"/>.<see cref="PartialComparable{T}.PartialCompareTo(T)"/> method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    internal sealed class PartialCompareRequiredAttribute : Attribute
    {        
        public PartialCompareRequiredAttribute()
        {
        }
    }
}
