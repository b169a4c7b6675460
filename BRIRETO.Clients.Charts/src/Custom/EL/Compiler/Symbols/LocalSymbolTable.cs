/*
 * Holds the symbols of one local scope of an EL compilation and creates some of them on demand.
 * Lookups first check whether a name fits a predefined pattern (ValueN, ConditionN or a plotter
 * name). Such names resolve only in this table and are created here on first use. Other names go
 * through the inherited scoped lookup, with a retry that drops a leading '@'. The Add helpers
 * build and register each symbol kind, and the enumeration helpers feed code generation in
 * insertion order: field declarations, the return value, and inputs as parameters.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Clients.Charts.Custom.EL.AST;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
    internal class LocalSymbolTable : SymbolTableBase
    {
        public LocalSymbolTable(SymbolTableBase parentScope) : base(parentScope, Scope.Local) { }

        /// <summary>
        /// Names are matched case-insensitively. "Value3" gives Numeric and "Condition2" gives Bool
        /// when the suffix parses as an integer, and plotter names give NumericSeries. A suffix
        /// that fails to parse, as in "Value", returns false. A negative suffix such as "Value-1"
        /// also returns false through the final check, though t is already set.
        /// </summary>
        public static bool PredefinedVariable(string name, out TypeDef t)
        {
            var retIndx = -1;
            t = TypeDef.Void;
            if (name.ToLower().StartsWith("Value".ToLower()))
            {
                if (!int.TryParse(name.Substring("Value".Length), out retIndx))
                    return false;
                t = TypeDef.Numeric;
            }
            else if (name.ToLower().StartsWith("Condition".ToLower()))
            {
                if (!int.TryParse(name.Substring("Condition".Length), out retIndx))
                    return false;
                t = TypeDef.Bool;
            }
            else if (Plotters.IsPlotter(name.ToLower(), out retIndx))
            {
                t = TypeDef.NumericSeries;
            }
            else
            {
                return false;
            }
            return retIndx > -1;
        }

        /// <summary>
        /// Tries to find existing identifier "name", then tries to find parent table
        /// if found, then returns the symbol (if not it returns null)
        /// else if name is "identifier name N" where N is number, then it creates a variable in appropriate scope and returns the created symbol
        /// </summary>
        /// <param name="name">Name of identifier (it ignores the case of letters) </param>
        /// <param name="andParent">initialy should be set to true, internal parameter</param>
        public override Symbol LookupName(string name, bool andParent, bool skipFI)
        {
            TypeDef typePre;
            if (!PredefinedVariable(name, out typePre))
            {
                var symbolInSt = base.LookupName(name, andParent, skipFI);
                // If nothing matches and the name starts with '@', the lookup is retried without
                // it, so "@avg" can find "avg".
                if (symbolInSt == null && name.StartsWith("@"))
                    symbolInSt = base.LookupName(name.Substring(1), andParent ,skipFI);
                return symbolInSt;
            }


            // check if the variable exists already
            var sym = base.LookupName(name, false, skipFI);
            // Predefined names are searched in this table only, so each local scope gets its own
            // copy. A plotter becomes a PlotReference and anything else becomes a BuiltinVariable
            // of the type PredefinedVariable chose.
            if (sym == null)
            {
                int i;
                if (Plotters.IsPlotter(name, out i))
                {
                    sym = new PlotReference(i);
                    Add(sym);
                }
                else
                {
                    sym = AddBuiltinVariable(name, typePre);
                }
            }
            return sym;
        }

        private Symbol AddBuiltinVariable(string name, TypeDef typePre)
        {
            var variable = new BuiltinVariable(name, typePre);
            Add(variable);
            return variable;
        }

        internal Variable AddVariable(string name, TypeDef t, bool intrabarPersist)
        {
            return AddVariable(name, t, Scope.Local, intrabarPersist);
        }

        private Variable AddVariable(string name, TypeDef t, Scope scope, bool intrabarPersist)
        {
            var variable = new Variable(name, t, scope, intrabarPersist);
            Add(variable);
            return variable;
        }

        internal Variable AddInput(string Name, TypeDef t, Expression initial, bool editableType)
        {
            var variable = new Input(Name, t, initial, editableType);
            Add(variable);
            return variable;
        }
        
        /// <summary>
        /// returns declaration of every symbol in local symbol table
        /// </summary>
        internal IEnumerable<CodeTypeMember> GetCodeDomDeclarations()
        {
            // Enumeration follows insertion order; symbols that return null, such as
            // PlotReference, produce no member.
            foreach (var symbol in this)
            {
                var decl = symbol.GetCodeDomDeclaration();
                if (decl != null)
                    yield return decl;
            }
        }

        internal ReturnValue GetReturnValue()
        {
            // Returns the first ReturnValue added, or null if there is none.
            foreach (var symbol in this)
            {
                var s = symbol as ReturnValue;
                if (s != null)
                    return s;
            }
            return null;
        }

        /// <summary>
        /// Inputs come back in insertion order, which is also the parameter order GetCodeDomInputs
        /// produces.
        /// </summary>
        internal IEnumerable<Input> GetInputs()
        {
            return this.OfType<Input>();
        }

        internal IEnumerable<CodeParameterDeclarationExpression> GetCodeDomInputs(bool forCtor)
        {
            foreach (var symbol in GetInputs())
            {
                yield return symbol.GetCodeDomParam(forCtor);
            }
        }

        internal Variable AddArray(string name, TypeDef t, List<Expression> Dimensions, bool IntrabarPersist)
        {
            // The element keeps its primitive type and ByRef flag and becomes an array whose rank
            // is the number of dimension expressions, e.g. two dimensions give rank 2.
            t = new TypeDef(t.PrimitiveType, ComplexType.Array, t.ByRef, Dimensions.Count);
            var variable = new ArrayVariable(name, t, Dimensions, IntrabarPersist);
            Add(variable);
            return variable;
        }

        internal ArrayLengthAccessorVariable AddArrayLenGetter(string name, string arrayName, int rank)
        {
            // The array is looked up in this table only, skipping function instances. The last
            // constructor argument is true when no such array is found or when it has a single
            // dimension.
            var array =  LookupName(arrayName, false, true) as ArrayVariable;
            ArrayLengthAccessorVariable variable = new ArrayLengthAccessorVariable(name, arrayName, rank, array == null || array.Dimensions.Count == 1);
            Add(variable);
            return variable;
        }

        internal ExternalFunction AddExternalFunction(string DLL, string FunctionName, ExternalType ResultType, List<ExternalType> Parameters)
        {
            var symbol = new ExternalFunction(DLL, FunctionName, ResultType, Parameters);
            Add(symbol);
            return symbol;
        }

        internal ReturnValue AddReturnValue(string name)
        {
            var symbol = new ReturnValue(name);
            Add(symbol);
            return symbol;
        }

        internal Symbol InstantiateFunctor(Function f, string functorName, bool FakeInputInitial)
        {
            var idxs = 0;
            var name = functorName;
            // Picks the first free name in this table: functorName, then functorName#1,
            // functorName#2 and so on. Existing function instances count as taken because skipFI
            // is false. The instance keeps both the original functor name and the unique name.
            while (LookupName(name, false, false) != null)
            {
                idxs ++;
                name = functorName + "#" + idxs;
            }

            var symbol = new FunctionInstance(functorName, name, f, FakeInputInitial);
            Add(symbol);
            return symbol;
        }

        internal TempVariable CreateTempVariable(TypeDef type)
        {
            var i = 1;
            // Uses the lowest free index from 1, e.g. with _tmpVariable1 and _tmpVariable2 taken,
            // the new one gets index 3.
            while (LookupName(TempVariable.CreateName(i), false, false) != null)
                i++;
            
            var t = new TempVariable(i, type);
            Add(t);
            return t;
        }

        internal void ClearTempVariables()
        {
            // Matches are collected first and removed afterwards, because removing from the
            // underlying list while enumerating it would make the enumerator throw.
            var torem = new List<Symbol>();
            foreach (var sym in this)
            {
                if (sym is TempVariable)
                {
                    torem.Add(sym);
                }
            }
            foreach (var symbol in torem)
            {
                Remove(symbol);
            }
        }
    }
}
