/*
 * Compiler temporaries named by CreateName, e.g. index 3 gives _tmpVariable3; LocalSymbolTable
 * picks free indexes and clears them in bulk.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
    internal class TempVariable : BuiltinVariable
    {
        const string TmpPrefix = "_tmpVariable";
        public static string CreateName(int i)
        {
            return TmpPrefix + i.ToString();
        }

        public TempVariable(int i, TypeDef type)
            : base(TmpPrefix, i, type)
        {
            
        }
    }
}
