/*
 * Represents IF/THEN/ELSE. The condition is walked and must convert to bool, and each branch that
 * exists is walked through ConditionalWalk in every pass. Generate emits a CodeDom condition
 * statement whose condition is cast to bool, with a false branch only when an ELSE was given.
 */
using System.CodeDom;
using System.Collections.Generic;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using SourceSpan = BRIRETO.Clients.Charts.Custom.EL.Parser.SourceSpan;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class IfStatement : Statement
    {
        private readonly Statement TrueStat;
        private readonly Statement FalseStat;
        private readonly Expression Condition;

        public IfStatement(Expression cond, Statement trueStat, Statement falseStat)
        {
            TrueStat = trueStat;
            FalseStat = falseStat;
            Condition = cond;
        }

        internal override void Walk(CompileContext context)
        {
            // The condition is walked first so its Type is known when CastChecking runs in the
            // same pass.
            WalkNull(Condition, context);
            switch (context.CompilePass)
            {
                case CompilePass.SymbolLooking:
                    if (Condition == null)
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "IF condition"));
                    break;

                case CompilePass.CastChecking:
                    CheckCast(Condition.Type, TypeDef.Bool, context, ErrorCode.LogicExpressionExpected);
                    break;

                case CompilePass.ConstantOptimization:
                    break;
            }
            // A missing branch is skipped; only the THEN branch is required by Generate.
            if (TrueStat != null) ConditionalWalk(TrueStat, context);
            if (FalseStat != null) ConditionalWalk(FalseStat, context);
        }

        internal override IEnumerable<CodeStatement> Generate(CodeDomGenerator g)
        {
            // Chooses the CodeConditionStatement overload with false statements only when
            // FalseStat exists.
            if (FalseStat != null)
                yield return g.PostProcess(new CodeConditionStatement(g.CastedToBool(Condition), Statement.ToArray(TrueStat.Generate(g)), Statement.ToArray(FalseStat.Generate(g))), this);
            else
                yield return g.PostProcess(new CodeConditionStatement(g.CastedToBool(Condition), Statement.ToArray(TrueStat.Generate(g))), this);
        }

        public override IEnumerable<Node> Children()
        {
            // May yield null for a missing condition or ELSE branch.
            yield return Condition;
            yield return TrueStat;
            yield return FalseStat;
        }
    }
}
