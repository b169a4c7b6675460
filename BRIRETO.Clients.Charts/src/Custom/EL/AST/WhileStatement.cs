/*
 * Compiles a while loop whose body is held in the group's statement list. Walk reports a missing
 * condition and requires a boolean condition. It walks the body with this loop pushed as the
 * current branch and one more break scope, restoring both in a finally. Generate emits a CodeDOM
 * iteration statement with empty init and increment parts around the generated condition.
 */
using System;
using System.Collections.Generic;
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class WhileStatement : GroupStatement
    {
        private readonly Expression Condition;

        public WhileStatement(Expression cond, Statement sub)
        {
            Condition = cond;
            // The single body statement becomes the group's only initial child.
            Add(sub);
        }

        public override IEnumerable<Node> Children()
        {
            yield return Condition;

            foreach (var ch in base.Children())
            {
                yield return ch;
            }
        }

        internal override void Walk(CompileContext context)
        {
            WalkNull(Condition, context);

            switch (context.CompilePass)
            {
                case CompilePass.SymbolLooking:
                    if (Condition == null)
                    {
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "condition"));
                    }
                    break;

                case CompilePass.CastChecking:
                    CheckCast(Condition.Type, TypeDef.Bool, context, ErrorCode.LogicExpressionExpected);
                    break;
            }

            // Branch and break scope are entered only around the body, so the condition is walked
            // outside them.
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
        }

        internal override IEnumerable<CodeStatement> Generate(CodeDomGenerator g)
        {
            // Empty snippet statements fill the init and increment slots, leaving only the
            // condition and the body.
            yield return g.PostProcess(
                new CodeIterationStatement(new CodeExpressionStatement(new CodeSnippetExpression()), //dummy
                Condition.Generate(g),
                new CodeExpressionStatement(new CodeSnippetExpression()), //dummy
                ToArray(GenerateSubs(g))), this);
        }
    }
}
