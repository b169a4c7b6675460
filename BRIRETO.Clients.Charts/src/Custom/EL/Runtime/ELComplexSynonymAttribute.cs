/*
 * Marks a field or property with a CompileTarget, held in the public Target field.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
    using BRIRETO.Clients.Charts.Custom.EL.Compiler;
    using System;

    [AttributeUsage((AttributeTargets.Field | AttributeTargets.Property))]
    internal sealed class ELComplexSynonymAttribute : Attribute
    {
        public CompileTarget Target;
    }
}
