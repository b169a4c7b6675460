/*
 * A data-free marker attribute, allowed once per property or field and inherited by derived
 * members.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.Panels
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false,
        Inherited = true)]
    public class DebugAttribute : Attribute
    {
    }
}
