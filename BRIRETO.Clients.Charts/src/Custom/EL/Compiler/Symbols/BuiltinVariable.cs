/*
 * A variable the language declares by itself: Value1..N, Condition1..N, and the compiler's
 * temporaries. It becomes a field of the generated class like a declared variable.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
    internal class BuiltinVariable : Variable
    {
        public BuiltinVariable(string name, TypeDef type) : base(name, type, Scope.Local) { }

        public BuiltinVariable(string prefix, int number, TypeDef type) : this(prefix + number, type) { }
    }
}
