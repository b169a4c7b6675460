/*
 * One case branch of a switch. Its labels are walked first, outside the branch; its body is then
 * walked inside a branch and a break scope. Generate ORs the label tests together and wraps the
 * body in a single if statement.
 */
using System.Collections.Generic;
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    // оператор 'Case'
    internal class SwitchCaseStatement : GroupStatement
    {
        readonly List<SwitchCaseCondition> Conditions;

        public SwitchCaseStatement(List<SwitchCaseCondition> conditions)
            : 
            base()
        {
            Conditions = conditions;
        }

        public override IEnumerable<Node> Children()
        {
            foreach (var node in Conditions)
            {
                yield return node;
            }

            foreach (Node node in base.Children())
                yield return node;
        }

        internal override void Walk(CompileContext context)
        {
            // A null label is reported every time this statement is walked, and the remaining
            // labels are still walked.
            foreach (var condition in Conditions)
            {
                if (condition != null)
                    condition.Walk(context);
                else
                    context.Errors.Add(new EasyLanguageError(this.SourceSpan.Start, ErrorCode.MissedExpression, "switch condition"));
            }

            context.PushBranch(this);
            context.BreakScopes++;

            // The finally block keeps the branch stack and the break-scope count balanced if
            // walking the body throws.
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
            CodeExpression all_conditions = null;

            // Tests are combined left to right, so labels a, b and c produce ((a || b) || c), and
            // the body runs when any label matches.
            foreach (var c in Conditions)
            {
                CodeExpression cond = c.Generate(g);

                if (all_conditions != null)
                    all_conditions = new CodeBinaryOperatorExpression(all_conditions, CodeBinaryOperatorType.BooleanOr, cond);
                else
                    all_conditions = cond;
            }

            yield return g.PostProcess(new CodeConditionStatement(all_conditions, ToArray(GenerateSubs(g))), this);
        }
    }
}
