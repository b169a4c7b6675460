/*
 * Declares an input: a variable declaration whose type can merge a precise primitive type with a
 * declared complex type, and which may list array length names. Walk sets
 * InsideInputInitialExpression for the whole walk and walks the initial expression. In symbol
 * lookup it declares the variable, checks the array and reserved-name rules and registers one
 * length getter per length name. In type adjustment numeric function inputs are forced into
 * series, and in cast checking the base walk runs. CreateVariable makes plain inputs into series,
 * and Generate copies constructor arguments into fields for non-simple functions.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class InputDeclStatement : VarDeclStatement
    {
        /// <summary>
        /// The primitive type comes from the precise type, and the complex kind, by-ref flag and
        /// array rank come from the other type. When either is missing, the other is used as it is.
        /// </summary>
        static SimpleTypeNode GetPrecise(SimpleTypeNode precise_type, SimpleTypeNode type)
        {
            if (precise_type == null) return type;
            if (type == null) return precise_type;

            return new SimpleTypeNode(
                precise_type.SourceSpan,
                new TypeDef(
                    precise_type.TypeDef.PrimitiveType,
                    type.TypeDef.ComplexType,
                    type.TypeDef.ByRef,
                    type.TypeDef.ArrayRank));
        }

        public readonly List<IdentifierExpression> LenVars = new List<IdentifierExpression>();

        public InputDeclStatement(IdentifierExpression name, SimpleTypeNode precise_type, SimpleTypeNode type, Expression initial_expr, List<IdentifierExpression> len_vars) : 
            base(name, GetPrecise(precise_type, type), initial_expr, false)
        {
            // The given list replaces the field's initial empty list and must not be null, since
            // its Count is read. Each name fixes one array dimension, so the rank equals the
            // number of names.
            this.LenVars = len_vars;
			// setting array rank
			if (len_vars.Count > 0 && TypeDecl != null)
				TypeDecl.UpdateArrayRank(len_vars.Count);
        }

		/// <summary>
		/// The length names are appended after the base's children.
		/// </summary>
		public override IEnumerable<Node> Children()
		{
			var result = new List<Node>(base.Children());
			result.AddRange(LenVars.ToArray());
			return result;
		}

		internal override void Walk(CompileContext context)
        {
            // The flag is cleared in finally, so an exception during the walk cannot leave it set.
            context.InsideInputInitialExpression = true;
            try
            {
                WalkNull(Initial, context);

                switch (context.CompilePass)
                {
                    case CompilePass.SymbolLooking:
						// A null entry stands for an array size that was left out.
						if (LenVars.Contains(null))
							context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "'array size'"));

						base.Walk(context);
                        if (Variable != null)
                        {
                            // checking restrictions
                            if (LenVars.Count > 0)
                            {
                                // Array inputs are allowed only when compiling a function, and
                                // there the declared type must be an array.
                                if (context.Target != CompileTarget.Function)
                                    context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.ArrayInputIsNotAllowed, Ident.Name));
                                else if(TypeDecl == null || TypeDecl.TypeDef.ComplexType!= ComplexType.Array)
                                    context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.ArrayTypeExpected, Ident.Name));
                            }

							// array length
							int index_len = 0;
							// Each length name is checked against names already declared in the
							// current scope and then registered as a getter for its dimension in
							// order. For example, with lengths M and N, M gets index 0 and N gets
							// index 1. Null names are skipped without using up an index.
							foreach (var key in LenVars)
							{
								if (key == null)
									continue;

								// already exists
								Symbol sym = context.SymTable.LookupName(key.Name, false, false);
								if (sym != null && sym.Scope == context.Scope)
									context.Errors.Add(new EasyLanguageError(key.SourceSpan.Start, ErrorCode.RepeatedDeclarationOfVariable, key.Name));

								context.SymTable.AddArrayLenGetter(key.Name, Ident.Symbol.NameNET, index_len++);
							}

							// restricted check
							if (context.Target != CompileTarget.Function)
                            {
                                // Outside functions, an input may not take the name of a special
                                // variable marked as restricted for inputs.
                                var sym = context.TargetSpecificTable.LookupName(Variable.Name, false, false);
                                if (sym != null && sym is SpecialVariable && (sym as SpecialVariable).RestrictedAsInputs)
                                    context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.ReservedWord, sym.Name));
                            }
                        }
                        break;
                    case CompilePass.TypeAdjustment:
                        // Numeric inputs of a function are made series with a depth of 1.
                        if (context.Target == CompileTarget.Function && Variable.Type.PrimitiveType == PrimitiveType.Numeric)
                        {
                            Variable.EnforceSeries(context, 1);
                        }
                        break;
                    case CompilePass.CastChecking:
                        base.Walk(context);
                        break;
                }
            }
            finally
            {
                context.InsideInputInitialExpression = false;
            }
        }

        /// <summary>
        /// Makes series from plain non-color input types
        /// </summary>
        protected override Variable CreateVariable(IdentifierExpression Ident, CompileContext context, TypeDef t)
        {
            // A plain input that is not by-ref and not a color is made a series before it is added
            // to the symbol table.
            if (t.ComplexType == ComplexType.None && !t.ByRef && t.PrimitiveType != PrimitiveType.Color)
                t = t.Seriesed;

            return context.SymTable.AddInput(Ident.Name, t, Initial, context.CodeSmallUnit.Target != CompileTarget.Function);
        }

        internal override IEnumerable<CodeStatement> Generate(CodeDomGenerator g)
        {
            // For non-simple functions, the constructor pass emits this.<name> = <name>, taken
            // from the constructor argument. The body pass only queues this statement into
            // CtorBody.
            if (g.Context.Target == CompileTarget.Function && !g.Context.IsSimpleFunction)
                switch (g.Pass)
                {
                    case CodeDomPass.Constructor:
                        yield return g.PostProcess<CodeAssignStatement>(new CodeAssignStatement(
                            new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), Variable.NameNET),
                            new CodeArgumentReferenceExpression(Variable.NameNET)), this);
                        break;
                    case CodeDomPass.Body:
                        g.CtorBody.Add(this);
                        break;
                }
        }

        public override string ToString()
        {
            // The same helper gives a source-like form here and a bold-labelled HTML form for
            // quick info.
            return ToStringHelper("input: ", ";\n");
        }

        internal override string GetQuickInfoText(object param)
        {
            return ToStringHelper("<b>Input: </b>", ";");
        }

    }
}
