/*
 * Compiles a switch statement whose case and default nodes sit in Subs alongside other statements.
 * During symbol lookup the walk reports missing case expressions and repeated defaults. During
 * cast checking it creates a temp variable of the condition's simplified type and marks it
 * assigned. Generate stores the condition in that temp once. It then chains the generated cases
 * into an if/else cascade: each following case's code goes into the FalseStatements of the
 * previous case's last statement when that statement is a CodeConditionStatement. Generate reads
 * TempVariable, so it needs the CastChecking pass to have walked this node first.
 */
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;
using System.CodeDom;
using System.Collections.Generic;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class SwitchStatement : GroupStatement
    {
        public readonly Expression Condition;
        /// <summary>
        /// Set in the CastChecking pass and used by Generate as the target of the condition
        /// assignment; it stays null until that pass has run.
        /// </summary>
        public TempVariable TempVariable;

        public SwitchStatement(Expression condition)
        {
            Condition = condition;
        }

        public override IEnumerable<Node> Children()
        {
            // The condition is yielded ahead of the group's own statements.
            yield return Condition;

            foreach (var ch in base.Children())
            {
                yield return ch;
            }
        }

        internal override void Walk(CompileContext context)
        {
            SwitchStatement e = this;

            // The condition is walked in every pass, before the pass-specific checks below.
            e.Condition.Walk(context);

            switch (context.CompilePass)
            {
                case CompilePass.SymbolLooking:
                    {
                        // A null entry in Subs marks a missing case expression; one error is
                        // reported however many null entries there are.
                        if (e.Subs.Contains(null))
                        {
                            context.Errors.Add(new EasyLanguageError(e.SourceSpan.Start, ErrorCode.MissedExpression, "switch case"));
                        }

                        bool default_found = false;

                        foreach (var sub in e.Subs)
                        {
                            // The first default is accepted and every later one is reported at its
                            // own position, e.g. three defaults give two RepeatedDefaultSwitchCase
                            // errors.
                            if (sub is SwitchDefaultCaseStatement)
                            {
                                if (!default_found)
                                {
                                    default_found = true;
                                }
                                else
                                {
                                    context.Errors.Add(new EasyLanguageError(sub.SourceSpan.Start, ErrorCode.RepeatedDefaultSwitchCase));
                                }
                            }
                        }
                    }

                    break;

                case CompilePass.CastChecking:
                    // The temp takes the simplified type of the condition and is marked assigned,
                    // because Generate writes the condition into it before any case code.
                    TempVariable = context.SymTable.CreateTempVariable(e.Condition.Type.Simplified);
                    TempVariable.Assigned = true;
                    break;

                case CompilePass.ConstantOptimization:
                    break;
            }

            // Children are walked after this node's own checks, in every pass.
            base.Walk(context);
        }

        //
        // Switch cases.
        // They are stored in the statement list along with other statement types.
        //
        IEnumerable<SwitchCaseStatement> Cases
        {
            get
            {
                foreach (var s in Subs)
                {
                    // Keeps the order of Subs and skips every statement that is not a case,
                    // including null entries, for which the type test is false.
                    if (s is SwitchCaseStatement)
                    {
                        yield return s as SwitchCaseStatement;
                    }
                }
            }
        }

        SwitchDefaultCaseStatement DefaultCase
        {
            get
            {
                foreach (var s in Subs)
                {
                    if (s is SwitchDefaultCaseStatement)
                    {
                        // Returns the first default only; any further defaults were already
                        // reported during SymbolLooking.
                        return s as SwitchDefaultCaseStatement;
                    }
                }

                return null;
            }
        }

        internal override IEnumerable<CodeStatement> Generate(CodeDomGenerator g)
        {
            // The condition is evaluated once into the temp, and this assignment is always the
            // first statement of the result.
            var tempAssign = g.PostProcess(new CodeAssignStatement(new CodeFieldReferenceExpression(null, TempVariable.NameNET), Condition.Generate(g)), this);

            var list = new List<CodeStatement>();
            list.Add(tempAssign);

            CodeConditionStatement ccs = null;

            foreach (var c in Cases)
            {
                // The case's output is materialised so its last statement can be inspected and the
                // rest appended as an array.
                var generated = new List<CodeStatement>(c.Generate(g));

                // If the previous case ended in an if, this case's code becomes that if's else
                // branch; otherwise it is appended at top level.
                if (ccs != null)
                {
                    ccs.FalseStatements.AddRange(generated.ToArray());
                }
                else
                {
                    list.AddRange(generated);
                }

                // Only a trailing CodeConditionStatement continues the chain. A case ending in
                // anything else sets ccs to null, so the next case starts at top level again.
                // Example: cases A, B and C, each ending in an if, give if A else { if B else { if
                // C } }.
                ccs = generated[generated.Count - 1] as CodeConditionStatement;
            }

            // The default's output goes into the else of the last chained case, or at top level
            // when the last case did not end in an if.
            if (DefaultCase != null)
            {
                var generated = new List<CodeStatement>(DefaultCase.Generate(g));

                if (ccs != null)
                {
                    ccs.FalseStatements.AddRange(generated.ToArray());
                }
                else
                {
                    list.AddRange(generated);
                }
            }

            return list;
        }
    }
}
