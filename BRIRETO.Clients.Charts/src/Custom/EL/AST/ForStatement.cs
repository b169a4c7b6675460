/*
 * Represents a counted FOR loop over a numeric variable that moves by one toward a final value,
 * upward or, when Downto is set, downward. The single body statement is the group's only
 * sub-statement. Walk visits the variable, the initial and the final expressions before its own
 * per-pass checks, then walks the body inside a pushed branch and a raised break-scope count.
 * Generate builds a CodeDom iteration statement from a synthetic initial assignment, a comparison
 * with the final expression and a synthetic step assignment.
 */
using System.CodeDom;
using System.Collections.Generic;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using SourceSpan = BRIRETO.Clients.Charts.Custom.EL.Parser.SourceSpan;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class ForStatement : GroupStatement
    {
        private readonly IdentifierExpression Name;
        private readonly Expression Initial;
        private readonly Expression Final;
        /// <summary>
        /// When true the loop subtracts one and tests &gt;=; when false it adds one and tests
        /// &lt;=.
        /// </summary>
        private readonly bool Downto;

        public ForStatement(IdentifierExpression name, Expression initial, Expression final, bool downto, Statement sub)
        {
            Name = name;
            Initial = initial;
            Final = final;
            Downto = downto;
            Add(sub);
        }

        /// <summary>
        /// Yields the variable, the initial and the final expressions first, then the body taken
        /// from the group.
        /// </summary>
        public override IEnumerable<Node> Children()
        {
            yield return Name;
            yield return Initial;
            yield return Final;
            foreach (Node child in base.Children())
                yield return child;
        }

        internal override void Walk(CompileContext context)
        {
            // The operands are walked first, so their Symbol and Type are already set when this
            // node runs its own checks in the same pass.
            WalkNull(Name, context);
            WalkNull(Initial, context);
            WalkNull(Final, context);
            switch (context.CompilePass)
            {
                case CompilePass.SymbolLooking:
                    if (Name == null)
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "FOR variable"));
                    if (Initial == null)
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "initial expression"));
                    if (Final == null)
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "final expression"));
                    break;

                case CompilePass.CastChecking:
                    // The loop variable and both bounds must all convert to numeric, and each
                    // failure is reported separately.
                    CheckCast(Name.Type, TypeDef.Numeric, context, ErrorCode.NumericExpressionExpected);
                    CheckCast(Initial.Type, TypeDef.Numeric, context, ErrorCode.NumericExpressionExpected);
                    CheckCast(Final.Type, TypeDef.Numeric, context, ErrorCode.NumericExpressionExpected);
                    break;

                case CompilePass.ConstantOptimization:
                    // Any symbol that is not a Variable cannot be assigned by the loop and is
                    // reported as WrongLParam.
                    Variable var = Name.Symbol as Variable;
                    if (var != null)
                        var.Assignments.Add(context.PeekBranch());
                    else
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.WrongLParam, Name.Name));
                    break;
            }


            // While the body is walked, the loop is the current branch and the break-scope count
            // is raised; the finally block restores both even if a walk throws.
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
            // For "for i = 1 to 10" this builds i = 1 and i = i + 1, with the test i <= 10; with
            // downto the step becomes i = i - 1 and the test i >= 10.
            Statement assign = new AssignmentStatement(Name, Initial);
            Statement step = new AssignmentStatement(Name, new BinaryExpression(null, Downto ? BinaryOperation.Subtract : BinaryOperation.Add, Name, new NumericConstExpression(null, 1)));

            // The synthetic statements take the loop's own start and end positions because they
            // have no source text of their own.
            assign.SourceSpan.Start = SourceSpan.Start;
            step.SourceSpan.End = SourceSpan.End;

            // Only the first CodeStatement generated for each assignment is used, as the loop's
            // init and increment.
            yield return g.PostProcess(new CodeIterationStatement(
                Statement.ToArray(assign.Generate(g))[0], new CodeBinaryOperatorExpression(
                    Name.Generate(g),
                    Downto ? CodeBinaryOperatorType.GreaterThanOrEqual : CodeBinaryOperatorType.LessThanOrEqual,
                    Final.Generate(g)),
                Statement.ToArray(step.Generate(g))[0],
                Statement.ToArray(GenerateSubs(g))), this);
        }
    }
}
