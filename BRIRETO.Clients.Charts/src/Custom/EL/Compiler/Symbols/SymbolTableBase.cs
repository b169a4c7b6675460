/*
 * Base for scoped symbol tables. Symbols are keyed by lower-cased name for case-insensitive lookup
 * and are also kept in a list, so enumeration follows insertion order. Lookups can walk up the
 * ParentScope chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
    internal abstract class SymbolTableBase : IEnumerable<Symbol>
    {
        private readonly SortedDictionary<string, Symbol> _symbols = new SortedDictionary<string, Symbol>();
        private readonly List<Symbol> _unsorted = new List<Symbol>();/*this field is here because of problems 
                                                                        * with somewhat random order and multiple defining same variable - seem to deal with that*/
        protected internal SymbolTableBase ParentScope;
        protected readonly Scope Scope;

        protected SymbolTableBase(SymbolTableBase parentScope, Scope scope)
        {
            ParentScope = parentScope;
            Scope = scope;
        }

        /// <summary>
        /// A hit that is a FunctionInstance while skipFI is set, or a null entry, counts as absent.
        /// The search then continues in the parent only when andParent is true, and gives null past
        /// the root.
        /// </summary>
        public virtual Symbol LookupName(string name, bool andParent, bool skipFI)
        {
            Symbol sym;
            if (_symbols.TryGetValue(name.ToLower(), out sym))
            {
                if ((!skipFI || !(sym is FunctionInstance)) && sym != null)
                {
                    return sym;
                }
            }

            return andParent 
                ? ParentScope == null 
                    ? null
                    : ParentScope.LookupName(name, andParent, skipFI)
                : null;
        }

        protected virtual void Add(Symbol sym)
        {
            // Adding a name already present replaces the keyed entry but appends again to the
            // list, so enumeration then yields both symbols while lookup returns the newer one.
            _symbols[sym.Name.ToLower()] = sym;
            _unsorted.Add(sym);
        }

        internal void Remove(Symbol symbol)
        {
            _symbols.Remove(symbol.Name.ToLower());
            _unsorted.Remove(symbol);
        }

        public int Count
        {
            // Counts keyed entries, which can be fewer than the enumerated symbols after such a
            // duplicate add.
            get { return _symbols.Count; }
        }

        public override string ToString()
        {
            var toR = string.Empty;
            foreach (var symbol in this)
            {
                toR += symbol+"\n";
            }
            return toR;
        }

        public IEnumerator<Symbol> GetEnumerator()
        {
            return _unsorted.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _unsorted.GetEnumerator();
        }
    }
}
