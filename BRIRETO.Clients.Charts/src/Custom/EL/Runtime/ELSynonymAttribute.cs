/*
 * Maps a field, property or method to an EL name. AllowMultiple lets one member carry several
 * names. The named fields add a CompileTarget, a simulated type and a recursion flag, and the
 * parameterless constructor leaves ELName null.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
    using BRIRETO.Clients.Charts.Custom.EL.Compiler;
    using System;

    [AttributeUsage((AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method), AllowMultiple=true)]
    internal sealed class ELSynonymAttribute : Attribute
    {
        public CompileTarget Target;
        public Type SimulatedType;
        public readonly string ELName;
        public bool RecursiveAlgorithm;

        public ELSynonymAttribute()
        {
        }

        public ELSynonymAttribute(string ELName)
        {
            this.ELName = ELName;
        }
    }
}
