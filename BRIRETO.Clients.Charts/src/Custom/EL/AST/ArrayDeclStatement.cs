/*
 * Represents an array variable declaration in the EasyLanguage syntax tree, extending the scalar
 * declaration with a list of dimension expressions. In the symbol-looking pass it reports an error
 * if any dimension is null; otherwise the base walk runs, and CreateVariable registers an array
 * symbol instead of a plain variable. Code generation works in two passes. The Body pass adds the
 * node to the generator's constructor body. The VarInitializer pass emits an assignment that calls
 * ArrayEL.Create with the sizes followed by a fill value.
 */
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class ArrayDeclStatement : VarDeclStatement
    {
        private readonly List<Expression> _dimensions;

        public ArrayDeclStatement(SourceSpan span, IdentifierExpression name, SimpleTypeNode typeDecl, Expression initial, List<Expression> dims,
            bool intrabarPersist)
            : base(name, typeDecl, initial, intrabarPersist)
        {
            this._dimensions = dims;
            // The base constructor takes no span, so the node's span bounds are copied here.
            SourceSpan.Start = span.Start;
            SourceSpan.End = span.End;
        }

        public override IEnumerable<Node> Children()
        {
            var prop = new List<Node>(base.Children());
            // Dimension nodes follow the base children, so tree traversals also visit the size
            // expressions.
            prop.AddRange(_dimensions.ToArray());
            return prop;
        }

        internal override void Walk(CompileContext context)
        {
            if (context.CompilePass == CompilePass.SymbolLooking)
            {
                // A null entry marks a dimension expression that is absent, and returning here
                // skips base.Walk for this node.
                if (_dimensions.Contains(null))
                {
                    context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "array size"));
                    return;
                }
            }

            base.Walk(context);
        }

        protected override Variable CreateVariable(IdentifierExpression Ident, CompileContext context, TypeDef t)
        {
            return context.SymTable.AddArray(Ident.Name, t, _dimensions, IntrabarPersist);
        }

        internal override IEnumerable<CodeStatement> Generate(CodeDomGenerator g)
        {
            switch (g.Pass)
            {
                case CodeDomPass.Body:
                    g.CtorBody.Add(this);
                    break;
                case CodeDomPass.VarInitializer:
                    // Each size is cast to int, and the fill value goes last, so two dimensions 3
                    // and 4 with no initial numeric value give Create(3, 4, 0d).
                    var sizes = _dimensions.Select(s => g.CastedToInt(s)).ToList();
                    if (Initial != null)
                    {
                        sizes.Add(g.CastedTo(Initial, Variable.Type.Indexed.TypeNET));
                    }
                    else
                    {
                        // Any primitive type other than these three leaves the fill value null.
                        object emptyVal = null;
                        switch (Variable.Type.PrimitiveType)
                        {
                            case PrimitiveType.Numeric:
                                emptyVal = 0d;
                                break;
                            case PrimitiveType.Bool:
                                emptyVal = false;
                                break;
                            case PrimitiveType.String:
                                emptyVal = String.Empty;
                                break;
                        }
                        sizes.Add(new CodePrimitiveExpression(emptyVal));
                    }

                    var arrayType = new CodeTypeReferenceExpression(typeof(ArrayEL).Name);
                    // The element type becomes the generic argument of Create.
                    var argtypes = new[] { new CodeTypeReference(Variable.Type.Indexed.TypeNET)};
                    var init = new CodeMethodInvokeExpression(
                        new CodeMethodReferenceExpression(arrayType, "Create", argtypes), sizes.ToArray());

                    // Only the VarInitializer pass yields a statement.
                    var decl = g.PostProcess(new CodeAssignStatement(Ident.Generate(g), init), this);
                    yield return decl;
                    break;
                default:
                    break;
            }

        }
    }
}
