using System.Collections.Generic;
using BRIRETO.Clients.Charts.Custom.EL.AST;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
    internal class FileWideSymTable : LocalSymbolTable
    {
        public SortedList<string, int> NotFound = new SortedList<string, int>();
        public SortedList<string, int> LastNotFound = new SortedList<string, int>();
        public FileWideSymTable(SymbolTableBase parentScope) : base(parentScope) { }

        public override Symbol LookupName(string name, bool andParent, bool skipFI)
        {
            var symbol = base.LookupName(name, andParent, skipFI);
            if (symbol == null)
            {
                NotFound[name.ToLower()] = 1;
                LastNotFound[name.ToLower()] = 1;
            }
            return symbol;
        }


        /// <summary>
        /// tells whether the name was requested but not found
        /// </summary>
        internal bool WasRequested(string p)
        {
            return NotFound.ContainsKey(p.ToLower());
        }
        
        /// <summary>
        /// adds function to the filewide symboltable, so that outside world can see it,
        /// and removes it from the names that were not found
        /// </summary>
        internal void AddFunction(CodeSmallUnit unit, TypeDef returnType, IEnumerable<Input> inputs)
        {
            Add(new Function(unit, returnType, inputs));
            NotFound.Remove(unit.NameEL.ToLower());
        }
    }
}
