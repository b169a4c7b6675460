/*
 * Wraps an expression, normally a function call, so it can stand as a statement, and emits it as
 * an expression statement. Name, quick info and parameter lookup defer to the wrapped call when it
 * is a FunctionInvokeExpression; otherwise they fall back to an empty name, the base quick info,
 * or -1.
 */
using System.Collections.Generic;
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    // BarColor(CBarColor);
    internal class ProcedureCallStatement : Statement
    {
        private readonly Expression Expr;

        public ProcedureCallStatement(Expression expr)
            : base()
        {
            Expr = expr;
        }

        public string Name
        {
            get
            {
                if (Expr is FunctionInvokeExpression)
                    return (Expr as FunctionInvokeExpression).Name;

                return string.Empty;
            }
        }

        // Обязательное для Statement
        public override IEnumerable<Node> Children()
        {
            yield return this.Expr;
        }

        // Обязательное для Statement
        internal override void Walk(CompileContext context)
        {
            // A missing expression is reported only in SymbolLooking, so the error appears once
            // even though Walk runs on every pass.
            if (Expr != null)
                Expr.Walk(context);
            else if (context.CompilePass == CompilePass.SymbolLooking)
                context.Errors.Add(new EasyLanguageError(this.SourceSpan.Start, ErrorCode.SyntaxError, "wrong function calling"));
        }

        // Обязательное для Statement
        internal override IEnumerable<CodeStatement> Generate(CodeDomGenerator g)
        {
            yield return g.PostProcess(new CodeExpressionStatement(Expr.Generate(g)), this);
        }

        internal override string GetQuickInfoText(object param)
        {
            if (Expr != null) return Expr.GetQuickInfoText(null);
            return base.GetQuickInfoText(param);
        }

        /// <summary>
        /// Returns -1 whenever the wrapped expression is not a function call.
        /// </summary>
        internal int GetParamIndex(Node parameter)
        {
            if (Expr is FunctionInvokeExpression)
                return (this.Expr as FunctionInvokeExpression).GetParamIndex(parameter);

            return -1;
        }
    }
}
