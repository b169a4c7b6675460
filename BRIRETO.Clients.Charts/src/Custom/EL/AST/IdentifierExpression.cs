/*
 * Represents a name used in an expression and binds it to a symbol across the compile passes.
 * Symbol lookup resolves Name in the symbol table, adds a reference to a function's unit, walks a
 * bare reference to a function with inputs as an invocation, and swaps an instantiated function
 * for a functor instance. Type adjustment calls EnforceSeries with depth 1 for a plain variable
 * that is read where it is not assigned. Constant optimisation passes input-less function
 * instances through FindSimilar and marks variables used, and Generate emits either a function
 * call or the symbol's own CodeDom reference.
 */
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using SourceSpan = BRIRETO.Clients.Charts.Custom.EL.Parser.SourceSpan;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class IdentifierExpression : Expression
    {
        public IdentifierExpression(SourceSpan span, string name) : base(span)
        {
            Name = name;
        }
        /// <summary>
        /// Takes the name from the symbol and binds it immediately.
        /// </summary>
        public IdentifierExpression(SourceSpan span, Symbol symbol) : this(span, symbol.Name)
        {
            Symbol = symbol;
        }

        internal override void Walk(CompileContext context)
        {
            // The ordinary walk checks inputs and uses the identifier's own name as the functor
            // name.
            Walk(context, true, Name);
        }

        public string Name { get; }
        public Symbol Symbol { get; set; }

        public override IdentifierExpression BaseIdentifier
        {
            get { return this; }
        }

        /// <summary>
        /// Passing false for checkInputs suppresses the implicit invocation walk; functorName is
        /// the name handed to InstantiateFunctor.
        /// </summary>
        internal void Walk(CompileContext context, bool checkInputs, string functorName)
        {
            switch (context.CompilePass)
            {
                case CompilePass.SymbolLooking:
                    if (string.IsNullOrEmpty(Name))
                    {
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.UnknownSymbol, "<unknown>"));
                        break;
                    }
                    // A FunctionInstance returned by the lookup is discarded, so it falls through
                    // to the UnknownSymbol error below.
                    Symbol = context.SymTable.LookupName(Name, true, true);
                    if (Symbol is FunctionInstance)
                        Symbol = null;
                    else if (Symbol is PlotReference && context.Target != CompileTarget.Indicator)
                    {
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.PlottingIsNotAllowed, Name));
                    }
                    else
                    {
                        Function function = Symbol as Function;
                        // Add function dependency
                        if (function != null && function.Unit != null)
                            context.CodeSmallUnit.AddReference(function.Unit);
                    }

                    if (Symbol == null)
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.UnknownSymbol, Name));
                    else
                    {
                        Function function = Symbol as Function;
                        if (function != null)
                        {
                            // A function that has inputs but is named without arguments is walked
                            // as an invocation, so its input checks still run.
                            if ((function.Inputs.Count > 0) && checkInputs)
                                new FunctionInvokeExpression(this).Walk(context);
                            // An instantiated function is replaced by a functor instance created
                            // for functorName, with the input-initial-expression flag from the
                            // context passed along.
                            if (function.IsInstantiated)
                                Symbol = context.SymTable.InstantiateFunctor(function, functorName, context.InsideInputInitialExpression);
                        }
                    }
                    break;

                case CompilePass.TypeAdjustment:
                    // Applies only to a symbol whose exact type is Variable, whose complex type is
                    // Simple or None, and which is neither assigned in the current context nor a
                    // Color.
                    if (Symbol != null
                        && Symbol.GetType() == typeof(Variable)
                        && (Symbol.Type.ComplexType == ComplexType.Simple || Symbol.Type.ComplexType == ComplexType.None)
                        && !(context.IsAssignedInContext(Symbol as Variable) || Symbol.Type.PrimitiveType == PrimitiveType.Color))
                        EnforceSeries(context, 1);
                    break;

                case CompilePass.CastChecking:
                    break;

                case CompilePass.ConstantOptimization:
                    var si = Symbol as FunctionInstance;
                    if (si != null && si.Function.Inputs.Count == 0)
                    {
                        // The symbol is replaced by whatever FindSimilar returns for this
                        // input-less instance.
                        Symbol = FunctionInvokeExpression.FindSimilar(context, (FunctionInstance)Symbol);
                    }
                    if (Symbol is Variable)
                        Symbol.Used = true;
                    break;
            }

        }


        /// <summary>
        /// Arrays are reported as having no history. For any other symbol the work goes to
        /// Symbol.EnforceSeries, where a non-empty result string means the history is unavailable.
        /// </summary>
        public override void EnforceSeries(CompileContext context, int depth)
        {
            if (Symbol == null)
                return;
            if (Symbol.Type.ComplexType == ComplexType.Array)
            {
                context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.HasNoAccessToArrayHistory, Name));
                return;
            }
            if (!string.IsNullOrEmpty(Symbol.EnforceSeries(context, depth)))
                context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.HasNoAccessToHistory, Name));
        }


        public override string ToString()
        {
            return Name.ToLower();
        }

        public override TypeDef Type
        {
            // An unresolved name has type Void and counts as mutable.
            get { return Symbol?.Type ?? TypeDef.Void; }
        }

        public override bool IsMutable
        {
            get { return Symbol?.IsMutable ?? true; }
        }

        internal override CodeExpression Generate(CodeDomGenerator g)
        {
            // Function symbols are generated through a temporary FunctionInvokeExpression; any
            // other symbol supplies its own reference.
            if (Symbol is Function)
                return new FunctionInvokeExpression(this).Generate(g);
            else
                return Symbol.GetCodeDomReference(g);
        }

        public override void Instantiate(CodeDomGenerator g)
        {
            // Only functor instances need to be registered with the generator.
            FunctionInstance si = Symbol as FunctionInstance;
            if (si != null)
                g.Instantiate(si);
        }

        internal override string GetQuickInfoText(object param)
        {
            return Type.ToString().ToLowerInvariant() + "<br/>" + Name;
        }

    }
}
