/*
 * Compiles an assignment whose target must lead to a variable, checking it once per compile pass
 * and then emitting a CodeDom assignment. Walk walks both sides and stops early when the target or
 * the value is missing. Otherwise it does the work for the current pass: validating the symbol,
 * recording the assignment on the variable, checking the cast from value to target, and checking
 * conditional assignment. Generate uses the types settled by those passes to choose the target
 * member and the conversion applied to the value.
 */
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.TimeSeries;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class AssignmentStatement : Statement
    {
        private readonly Expression LValue;
        private readonly Expression Expr;

        public AssignmentStatement(Expression LValue, Expression expr)
        {
            this.LValue = LValue;
            this.Expr = expr;
        }

        /// <summary>
        /// Yields the target, then the value, even when either of them is null.
        /// </summary>
        public override IEnumerable<Node> Children()
        {
            yield return LValue;
            yield return Expr;
        }

        internal override void Walk(CompileContext context)
        {
            // In the TypeAdjustment pass the target is walked later, only after its variable has
            // been marked as assigned.
            if (context.CompilePass != CompilePass.TypeAdjustment)
            {
                WalkNull(LValue, context);
            }

            WalkNull(Expr, context);


            // A target with no base identifier cannot be assigned; a constant is one example,
            // since Expression returns null by default. This return ends the pass for the
            // statement, so in TypeAdjustment the target is then never walked.
            var variable = LValue?.BaseIdentifier;

            if (variable == null)
            {
                context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.WrongLParam, ""));
                return;
            }

            if (Expr == null)
            {
                context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "r-value"));
                return;
            }

            // This is null when the identifier did not resolve to a Variable. SymbolLooking
            // reports that case, and later passes just skip the work specific to variables.
            var variableSym = variable.Symbol as Variable;

            switch (context.CompilePass)
            {
                case CompilePass.SymbolLooking:
                    if (variableSym == null)
                    {
                        context.Errors.Add(new EasyLanguageError(variable.SourceSpan.Start, ErrorCode.WrongLParam, variable.Name));
                        break;
                    }
                    break;

                case CompilePass.TypeAdjustment:
                    if (variableSym != null)
                    {
                        // Records that the variable is written and on which branch (the context's
                        // current branch). This happens before the target is walked in this pass.
                        variableSym.Assigned = true;
                        variableSym.Assignments.Add(context.PeekBranch());
                    }
                    WalkNull(LValue, context);
                    break;

                case CompilePass.CastChecking:
                    if (Expr != null)
                    {
                        CheckCast(LValue, Expr, context);
                    }
                    break;

                case CompilePass.ConstantOptimization:
                    try
                    {
                        if (variableSym != null)
                        {
                            // Any exception from the conditional-assignment check becomes a
                            // WrongLParam error naming the variable, so the pass carries on.
                            context.CheckConditionalAssignment(variableSym);
                        }
                            
                    }
                    catch 
                    {
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.WrongLParam, variable.Name));
                    }
                    break;
            }
        }

        public override string ToString()
        {
            return $"{LValue} = {Expr};\n";
        }

        internal override IEnumerable<CodeStatement> Generate(CodeDomGenerator generator)
        {
            // A numeric target is assigned through one of its members. A bool value goes into
            // BoolValue and anything else goes into Value as a double, with the value converted to
            // match. For example, assigning a comparison to numeric x emits x.BoolValue = <bool
            // expression>.
            Type TypeNET = LValue.Type.TypeNET;

            var L = LValue.Generate(generator);

            if (TypeNET == typeof(numeric))
            {
                if (Expr.Type.PrimitiveType == PrimitiveType.Bool)
                {
                    L = new CodePropertyReferenceExpression(L, "BoolValue");
                    TypeNET = typeof(bool);
                }
                else
                {
                    L = new CodePropertyReferenceExpression(L, "Value");
                    TypeNET = typeof(double);
                }
            }

            var R = generator.CastedTo(Expr, TypeNET);

            var assignment = new CodeAssignStatement(L, R);

            yield return generator.PostProcess(assignment, this);
        }
    }
}
