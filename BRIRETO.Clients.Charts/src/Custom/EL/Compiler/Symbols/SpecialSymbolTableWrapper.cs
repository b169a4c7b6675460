/*
 * A special symbol table with a second fallback. A name is first resolved through the base lookup
 * with the given flags, and secondParent is searched with the same flags only if that returns
 * null.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
    internal class SpecialSymbolTableWrapper : SpecialSymbolTable
    {
        private readonly SymbolTableBase secondParent;
        public SpecialSymbolTableWrapper(SymbolTableBase ParentScope, SymbolTableBase secondParent, Scope Scope)
            : base(ParentScope, Scope)
        {
            this.secondParent = secondParent;
        }

        public override Symbol LookupName(string name, bool andParent, bool skipFI)
        {
            var symbol = base.LookupName(name, andParent, skipFI);
            if (symbol == null)
            {
                symbol = secondParent.LookupName(name, andParent,skipFI);
            }
            return symbol;
        }
    }
}
