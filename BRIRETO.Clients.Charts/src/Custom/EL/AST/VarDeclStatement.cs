/*
 * Compiles a variable declaration with an optional declared type, initial value and
 * intrabar-persist flag. Symbol lookup checks for redeclaration in the current scope and derives
 * the type from the declaration or else the initial value, turning series types into plain ones.
 * It then binds the identifier to a new or existing Variable. Later passes check the initial value
 * against the declared type, mark initialised variables assigned, and simplify plain types. In
 * code generation the Body pass only queues the declaration on g.CtorBody. The VarInitializer pass
 * creates holders for series or by-ref variables and assigns the initial or default value.
 */
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class VarDeclStatement : Statement
    {
        protected readonly IdentifierExpression Ident;
        protected readonly SimpleTypeNode TypeDecl;
        protected readonly bool IntrabarPersist;
        /// <summary>
        /// May be null, in which case initialisation assigns a constant default for the primitive
        /// type.
        /// </summary>
        protected readonly Expression Initial;

        public IdentifierExpression Identifier => Ident;

        public Variable Variable
        {
            // Stored on the identifier's Symbol, so the declaration and its identifier share one
            // binding; reads give null when that symbol is not a Variable.
            get { return Ident.Symbol as Variable; }
            private set { Ident.Symbol = value; }
        }

        public VarDeclStatement(IdentifierExpression name, SimpleTypeNode typeDecl, Expression initial, bool intrabarPersist)
        {
            // The span covers only the name, so errors for the declaration point at the
            // identifier.
            SourceSpan.Start = name.SourceSpan.Start;
            SourceSpan.End = name.SourceSpan.End;

            Ident = name;
            TypeDecl = typeDecl;
            Initial = initial;
            IntrabarPersist = intrabarPersist;
        }

        public override IEnumerable<Node> Children()
        {
            yield return TypeDecl;
            yield return Ident;
            yield return Initial;
        }

        internal override void Walk(CompileContext context)
        {
            // Initial is walked before this node's checks, in every pass.
            WalkNull(Initial, context);

            switch (context.CompilePass)
            {
                case CompilePass.SymbolLooking:
                    if (Ident != null)
                    {
                        if (Check(Ident, context, out var t))
                        {
                            // A series type becomes a plain type with the same primitive type and
                            // ByRef flag, e.g. a numeric series is declared as a plain numeric.
                            if (t.ComplexType == ComplexType.Series)
                            {
                                t = new TypeDef(t.PrimitiveType, ComplexType.None, t.ByRef, 0);
                            }

                            // Runs only when Check returns true; on false, Variable keeps whatever
                            // Check bound.
                            Variable = CreateVariable(Ident, context, t);
                        }
                    }
                    break;

                case CompilePass.CastChecking:
                    if (TypeDecl != null && Initial != null)
                    {
                        // Checked only when both a type and an initial value are given; a mismatch
                        // is reported with the name and both types.
                        if (!Initial.Type.IsConvertedTo(TypeDecl.TypeDef))
                        {
                            context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.DeclaredTypeDiffersFromInitialExpression, Ident.Name, TypeDecl.TypeDef, Initial.Type));
                        }
                    }
                    break;

                case CompilePass.ConstantOptimization:
                    if (Variable != null && Initial != null)
                    {
                        // Only declarations with an initial value count as assigned.
                        Variable.Assigned = true;
                    }
                    break;

                case (CompilePass.Simplifying):
                    // Relies on SymbolLooking having bound Variable.
                    if (Variable.Type.ComplexType == ComplexType.None)
                    {
                        Variable.Type = Variable.Type.Simplified;
                    }
                    break;
            }

            base.Walk(context);
        }

        /// <summary>
        /// Looks the name up and binds Variable to the result, or to null when the result is not a
        /// Variable. A name already in the current scope returns false: a builtin variable lends
        /// its type, and any other symbol is a repeated declaration. Otherwise it returns true with
        /// the declared type, or else the initial value's type. With neither, it reports
        /// TypeIsNotDefined and assumes numeric.
        /// </summary>
        protected bool Check(IdentifierExpression Ident, CompileContext context, out TypeDef t)
        {
            t = TypeDef.Void;
            Symbol ReDeclarable = context.SymTable.LookupName(Ident.Name, false, false);
            Variable = ReDeclarable as Variable;

            if (ReDeclarable != null && ReDeclarable.Scope == context.Scope)
            {
                BuiltinVariable bv = ReDeclarable as BuiltinVariable;

                if (bv != null)
                {
                    t = bv.Type;
                }
                else
                {
                    context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.RepeatedDeclarationOfVariable, Ident.Name));
                }

                return false;
            }

            if (TypeDecl == null && Initial == null)
            {
                context.Errors.Add(new EasyLanguageError(SourceSpan.Start, true, ErrorCode.TypeIsNotDefined, Ident.Name));
                t = TypeDef.Numeric;
                return true;
            }

            if (TypeDecl != null)
            {
                t = TypeDecl.TypeDef;
            }
            else
            {
                t = Initial.Type;
            }

            return true;
        }

        protected virtual Variable CreateVariable(IdentifierExpression Ident, CompileContext context, TypeDef t)
        {
            // Reuses the Variable bound by Check when there is one, which is a same-named variable
            // outside the current scope. Otherwise it adds a new symbol with the derived type and
            // persist flag.
            return Variable ?? context.SymTable.AddVariable(Ident.Name, t, IntrabarPersist);
        }

        public override string ToString()
        {
            return ToStringHelper("var: ", ";\n");
        }

        internal override string GetQuickInfoText(object param)
        {
            return ToStringHelper("<b>Var: </b>", ";");
        }

        protected string ToStringHelper(string head, string tail)
        {
            // Produces head, then the optional type and a space, the name, the optional initial
            // value in parentheses, then tail.
            var sb = new StringBuilder(head);
            if (TypeDecl != null)
            {
                sb.Append(TypeDecl);
                sb.Append(" ");
            }

            sb.Append(Ident);
            if (Initial != null)
            {
                sb.Append("(");
                sb.Append(Initial);
                sb.Append(")");
            }
            sb.Append(tail);
            return sb.ToString();
        }

        internal override IEnumerable<CodeStatement> Generate(CodeDomGenerator g)
        {
            switch (g.Pass)
            {
                case CodeDomPass.VarInitializer:
                    // Series and by-ref variables get a new holder object before any value is
                    // assigned to them.
                    if (Variable.Type.ComplexType == ComplexType.Series || Variable.Type.ByRef)
                    {
                        CodeExpression ctor = new CodeObjectCreateExpression(Variable.TypeNET.Name);

                        // Except in simple functions, the holder is passed through Dependents_Add
                        // together with the persist flag.
                        if (!g.Context.IsSimpleFunction)
                        {
                            ctor = RTInfo.Dependents_Add(ctor, Variable.IntrabarPersist);
                        }

                        yield return g.PostProcess(new CodeAssignStatement(Variable.GetCodeDomReference(g), ctor), this);
                    }

                    // With no initial expression, the default depends on the primitive type:
                    // false, an empty string or 0; any other primitive type leaves initial null.
                    Expression initial = null;

                    if (Initial != null)
                    {
                        initial = Initial;
                    }
                    else
                    {
                        switch (Variable.Type.PrimitiveType)
                        {
                            case PrimitiveType.Bool:
                                initial = new BoolConstExpression(null, false);
                                break;
                            case PrimitiveType.String:
                                initial = new StringConstExpression(null, string.Empty);
                                break;
                            case PrimitiveType.Numeric:
                                initial = new NumericConstExpression(null, 0);
                                break;
                        }
                    }

                    // Initialisation reuses AssignmentStatement's code generation with this
                    // declaration's span. The result is materialised, so the assignment code
                    // exists before Instantiate runs on the initial expression.
                    var gen = new AssignmentStatement(Ident, initial) { SourceSpan = { Start = SourceSpan.Start, End = SourceSpan.End } }.Generate(g).ToList();

                    Initial?.Instantiate(g);

                    foreach (var s in gen)
                    {
                        yield return s;
                    }

                    break;

                case CodeDomPass.Body:
                    // The Body pass emits nothing here; the declaration is queued on g.CtorBody
                    // instead.
                    g.CtorBody.Add(this);
                    break;
            }
        }
    }
}
