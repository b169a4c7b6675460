/*
 * Represents a call of a named function whose argument expressions live in Subs, and checks and
 * translates it across the compile passes. Walk resolves the name's symbol and then, depending on
 * the pass, validates the argument count, by-ref arguments, casts and series use. In the
 * constant-optimization pass it may swap an immutable function instance for an earlier one with
 * the same full name through FindSimilar. Generate chooses the function variant, casts each
 * argument to its input's .NET type, and appends a default or a temporary return-value series. It
 * then emits the call through the function instance when there is one, or through the function
 * itself. ToString and GetQuickInfoText render the call as plain text and as HTML.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class FunctionInvokeExpression : Expression
    {
        readonly IdentifierExpression _ident;
        /// <summary>
        /// The call's source span is taken from the name, so errors about the call point at the
        /// function name.
        /// </summary>
        public FunctionInvokeExpression(IdentifierExpression name) : base(name.SourceSpan) { _ident = name; }

        public string Name { get { return _ident.Name; } }

        /// <summary>
        /// Null arguments are dropped here, so only non-null expressions passed through this method
        /// reach Subs.
        /// </summary>
        public void AddArg(Expression arg) {
            if (arg!= null) Subs.Add(arg);
        }

        public override void Instantiate(CodeDomGenerator g)
        {
            base.Instantiate(g);
            _ident.Instantiate(g);
        }

        internal override void Walk(CompileContext context)
        {
            base.Walk(context);
            if (_ident != null)
            {
                _ident.Walk(context, false, ToString());
				if (_ident.Symbol != null)
                {
                    // The symbol may be a FunctionInstance wrapping a Function, a plain Function,
                    // or an ImportedFunction. For an instance, the wrapped Function supplies the
                    // inputs that are checked below.
                    var fi = _ident.Symbol as FunctionInstance;
                    var f = _ident.Symbol as Function;
                    var imported = _ident.Symbol is ImportedFunction;

                    if (fi != null) f = fi.Function;

                    if (f == null)
                        context.Errors.Add(new EasyLanguageError(_ident.SourceSpan.Start, ErrorCode.UnknownSymbol, _ident.Name));
                    else
                    {
                        // This reports too few arguments; an imported function needs one input
                        // fewer. A keyword or .NET function whose only input is plain, not by-ref
                        // and not complex may omit it, because Generate then adds a default. For
                        // example, a keyword with one numeric input called with no arguments gives
                        // 1 > 0, but it is excused. When Inputs is empty the first test is false,
                        // so Inputs[0] is never read.
                        if (f.Inputs.Count - (imported ? 1 : 0) > Subs.Count  // so many children
                            && (f.Scope != Scope.Keyword && f.Scope != Scope.DotNET || (f.Inputs.Count > 1 || f.Inputs[0].Type.ComplexType != ComplexType.None || f.Inputs[0].Type.ByRef))     // excluding functions that accept complex type as its only input
                            )
                        {
                            context.Errors.Add(new EasyLanguageError(_ident.SourceSpan.Start, ErrorCode.WrongNumberFunctionArguments, _ident.Name));
                        }
                        else
                        {
                            // When the function has a series version for this unit, every argument
                            // is forced into a series during constant optimization.
                            bool output_series = f.GetSeriesVersion(context.CodeSmallUnit) != null;
                            for (int i = 0; i < Subs.Count; i++)
                            {
                                var e = Subs[i];
                                if (e == null)
                                    context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "argument" + (i + 1)));
                                else
                                {
                                    // A null input is treated as more arguments than the function
                                    // accepts, so one error is reported and the loop stops.
                                    var input = Function.GetInput(f.Inputs, i);

                                    if (input == null)
                                    {
                                        context.Errors.Add(new EasyLanguageError(_ident.SourceSpan.Start, ErrorCode.WrongNumberFunctionArguments, _ident.Name));
                                        break;
                                    }

                                    switch (context.CompilePass)
                                    {
                                        case CompilePass.SymbolLooking:
                                            // A by-ref input can only take an identifier bound to
                                            // a Variable, because the callee writes through it.
                                            if (input.Type.ByRef && !(e is IdentifierExpression && (e as IdentifierExpression).Symbol is Variable))
                                            {
                                                context.Errors.Add(new EasyLanguageError(e.SourceSpan.Start, ErrorCode.WrongByRefArgument, input.Name));
                                            }
                                            break;
                                        case CompilePass.TypeAdjustment:
                                            // Non-by-ref arguments are skipped in this pass. For a
                                            // by-ref argument the variable takes the referenced
                                            // form of the argument's type and records the current
                                            // branch as an assignment, since the call may change
                                            // it. The cast relies on the SymbolLooking check
                                            // having accepted only variable identifiers.
                                            if (!input.Type.ByRef) continue;
                                            var v = (e as IdentifierExpression).Symbol as Variable;
                                            v.Type = e.Type.Referenced;
                                            v.Assignments.Add(context.PeekBranch());
                                            break;
                                        case CompilePass.CastChecking:
                                            CheckCast(input.Type, e.Type, context, ErrorCode.IncorrectCasting);
                                            break;
                                        case CompilePass.ConstantOptimization:
                                            // Int32.MaxValue is passed as the depth for series
                                            // inputs, or for any argument when a series version
                                            // exists.
                                            if (input.Type.ComplexType == ComplexType.Series || output_series)
                                                e.EnforceSeries(context, Int32.MaxValue);
                                            break;
                                    }
                                }
                            }
                        }
                    }

                    // in inputs function could turned to make SeriesForInput
                    if (context.CompilePass == CompilePass.ConstantOptimization && fi != null && !IsMutable)
                        _ident.Symbol = FindSimilar(context, fi);
                }
            }
            else
                context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "function name"));
        }

        /// <summary>
        /// Search for similar functions
        /// </summary>
        public static FunctionInstance FindSimilar(CompileContext context, FunctionInstance fi)
        {
            // Scans the symbol table in order, stopping at fi itself. The first earlier instance
            // with the same FullName replaces fi, and fi is removed from the table; the method
            // returns right after the removal, so the enumeration does not continue over the
            // changed table. If no earlier match exists, fi is returned unchanged.
            foreach (var sym in context.SymTable)
            {
                var fi1 = sym as FunctionInstance;
                if (fi1 == fi) break;
                if (fi1 != null && fi1.FullName == fi.FullName)
                {
                    context.SymTable.Remove(fi);
                    return fi1;
                }
            }
            return fi;
        }

        public override bool IsMutable
        {
            get
            {
                // A call counts as mutable whenever its symbol is not a FunctionInstance;
                // otherwise the base decides.
                return !(_ident.Symbol is FunctionInstance) || base.IsMutable;
            }
        }

        /// <summary>
        /// Only the name is made a series; the arguments are left as they are.
        /// </summary>
        public override void EnforceSeries(CompileContext context, int depth)
        { _ident.EnforceSeries(context, depth); }

        public override string ToString()
        {
            // With no arguments only the name is printed, with no parentheses; with arguments a
            // and b the result is "f(a, b)".
            var first = true;
            var args = string.Empty;

            foreach (var arg in Subs)
            {
                if (!first) args += ", ";
                first = false;
                args += arg.ToString();
            }

            if (first) return _ident.ToString();
            return _ident.ToString() + "(" + args + ")";
        }

        public override TypeDef Type { get { return _ident.Type; } }

        internal override CodeExpression Generate(CodeDomGenerator g)
        {
            var fi = _ident.Symbol as FunctionInstance;
            var parameters = new List<CodeExpression>();
            var f = fi != null ? fi.Function : _ident.Symbol as Function;

            if (fi == null)
            {
                var dnf = f as dotNetFunction;
                if (dnf != null)
                {
                    // This applies only to a .NET function called without an instance. In the body
                    // pass with no pending series offset, the optimized version is used; otherwise
                    // the series version is used if one exists.
                    if (g.Pass == CodeDomPass.Body && g.SeriesOffsetRequired == 0)
                        f = dnf.OptimizedVersion;
                    else
                    {
                        var ser = dnf.GetSeriesVersion(g.Context);
                        if (ser != null) f = ser;
                    }
                }
            }

            for (int i = 0; i < Subs.Count; i++)
            {
                var expr = Subs[i];
                var input = Function.GetInput(f.Inputs, i);

                // The counter is raised while a series argument is cast and lowered in finally,
                // even if the cast throws, so nested generation knows a series offset is pending.
                if (input.Type.ComplexType == ComplexType.Series) g.SeriesOffsetRequired++;

                try
                {
                    var gen = g.CastedTo(expr, input.TypeNET);
                    parameters.Add(gen);
                }
                finally
                {
                    if (input.Type.ComplexType == ComplexType.Series) g.SeriesOffsetRequired--;
                }
            }

            // defaults for optional parameters
            if (f.Inputs.Count > Subs.Count && (f.Inputs.Count == 1 && !f.Inputs[0].IsRetValue))
            {
                // The default is 0 for numeric inputs, false for Bool and an empty string for
                // String, and it is added only when a single non-return input was left out.
                object def = 0;
                switch (f.Inputs[0].Type.PrimitiveType)
                {
                    case PrimitiveType.Bool: def = false; break;
                    case PrimitiveType.String: def = string.Empty; break;
                }

                parameters.Add(new CodePrimitiveExpression(def));
            }

            // RetValue for simple functions
            if (f.IsSimple && f.Unit != null || (f.Inputs.Count > 0 && f.Inputs[f.Inputs.Count - 1].IsRetValue))
                if (g.Pass != CodeDomPass.Body || g.SeriesOffsetRequired > 0)
                {
                    // Outside the body pass, or when a series offset is pending, a temporary
                    // numeric series is passed to receive the return value.
                    var var = g.Context.SymTable.CreateTempVariable(TypeDef.NumericSeries);
                    parameters.Add(var.GetCodeDomReference(g));
                }

            if (fi != null)
            {
                // The instance's argument list is replaced on every generation with the freshly
                // built parameters.
                fi.Args.Clear();
                fi.Args.AddRange(parameters);
                return fi.GenerateCall(_ident.Generate(g));
            }

            return f.GenerateCall(g, parameters);
        }

        internal override string GetQuickInfoText(object param)
        {
            // The name and each argument are HTML-encoded, and the argument that is the same
            // object as param is shown in bold.
            var t = new StringBuilder(base.GetQuickInfoText(param));
            t.Append("<br />");
            t.Append("<img src=\"resource:PublicMethod\" align=\"absbottom\"/> ");
            t.Append("<span style=\"color: blue;\">function</span> ");
			t.Append("<span style=\"color: teal;\">" + System.Net.WebUtility.HtmlEncode(_ident.Name) + "</span>");
			t.Append("(");
            for (int i = 0; i < Subs.Count; i++)
            {
				if (i > 0) 
					t.Append(", ");
				string tstr = System.Net.WebUtility.HtmlEncode(Subs[i].ToString());
				if (param != null && param == Subs[i])
				{
					t.Append("<b>");
					t.Append(tstr);
					t.Append("</b>");
				}
				else
				{
					t.Append(tstr);
				}
            }

            t.Append(")");
            return t.ToString();
        }

		/// <summary>
		/// Matches by reference and returns -1 when the node is not one of the arguments.
		/// </summary>
		internal int GetParamIndex(Node parameter)
		{
			for (int i = 0; i < Subs.Count; i++)
			{
				if (parameter == Subs[i])
					return i;
			}

			return -1;
		}
	}
}
