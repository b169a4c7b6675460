/*
 * Compiles repeat-until loops. The body is walked as a branch inside a break scope, and the
 * condition is walked afterwards. A temporary boolean created in CastChecking lets Generate
 * express this post-test loop with a CodeDOM for statement. CastChecking must run before Generate,
 * which reads TempVariable.
 */
using System;
using System.Collections.Generic;
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class RepeatUntilStatement : GroupStatement
    {
        /// <summary>
        /// Set in CastChecking and marked as assigned; Generate uses its .NET name as a
        /// first-iteration flag.
        /// </summary>
        public TempVariable TempVariable;

        private readonly Expression Condition;

        public RepeatUntilStatement(Expression cond, List<Statement> subs)
        {
            Condition = cond;

            foreach (var s in subs) Add(s);
        }

        public override IEnumerable<Node> Children()
        {
            foreach (Node node in base.Children())
                yield return node;
            yield return Condition;
        }

        internal override void Walk(CompileContext context)
        {
            // Pushing the branch and counting the break scope lets statements in the body see that
            // they are inside a loop. The finally block restores both even if walking the body
            // throws.
            context.PushBranch(this);
            context.BreakScopes++;

            try
            {
                base.Walk(context);
            }
            finally
            {
                context.PopBranch();
                context.BreakScopes--;
            }

            // The condition is walked after both scopes are popped, so it is not treated as part
            // of the loop body.
            WalkNull(this.Condition, context);

            switch (context.CompilePass)
            {
                case CompilePass.SymbolLooking:
                    if (this.Condition == null)
                        context.Errors.Add(new EasyLanguageError(this.SourceSpan.Start, ErrorCode.MissedExpression, "condition"));
                    break;

                case CompilePass.CastChecking:
                    CheckCast(this.Condition.Type, TypeDef.Bool, context, ErrorCode.LogicExpressionExpected);

                    TempVariable = context.SymTable.CreateTempVariable(TypeDef.BoolSimple);
                    TempVariable.Assigned = true;
                    break;
            }
        }

        internal override IEnumerable<CodeStatement> Generate(CodeDomGenerator g)
        {
            yield return new CodeCommentStatement(".NET CodeDOM doesn't support REPEAT-UNTIL loops");

            CodeFieldReferenceExpression field = new CodeFieldReferenceExpression(null, TempVariable.NameNET);

            var init_sub = g.PostProcess(new CodeAssignStatement(field, new CodePrimitiveExpression(true)), this);

            var rest_sub = g.PostProcess(new CodeAssignStatement(field, new CodePrimitiveExpression(false)), this);

            // The emitted loop is for (t = true; t || cond == false; t = false) { body }. Because
            // t starts true, the body always runs once; after that t is false, so the loop repeats
            // while the condition is false. If the condition is already true after the first pass,
            // the body runs exactly once.
            yield return g.PostProcess(new CodeIterationStatement(init_sub,
                new CodeBinaryOperatorExpression(field, CodeBinaryOperatorType.BooleanOr,
                    new CodeBinaryOperatorExpression(Condition.Generate(g), CodeBinaryOperatorType.ValueEquality, new CodePrimitiveExpression(false))),
                rest_sub,
                ToArray(GenerateSubs(g))), this);
        }
    }
}
