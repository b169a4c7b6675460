/*
 * Data-less marker attribute, limited to classes, applied without arguments.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
    using System;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ELMutable : Attribute
    {
        public ELMutable()
        {
        }
    }
}
