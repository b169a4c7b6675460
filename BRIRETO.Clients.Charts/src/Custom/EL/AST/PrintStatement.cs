/*
 * Compiles print statements into a single generated Print call with one argument per parameter.
 * Numeric parameters that carry an explicit decimal count are formatted as fixed-point strings.
 * Parameters and Formats are parallel lists filled only through Add, so index i in one always
 * matches index i in the other.
 */
using System;
using System.Collections.Generic;
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    // print(счёт ": " b52:f4, NL)
    internal class PrintStatement : Statement
    {
        readonly List<Expression> Parameters = new List<Expression>();
        readonly List<int> Formats = new List<int>(); //отрицательное значение - не указано. 

        /// <summary>
        /// Pass a negative format when none was given.
        /// </summary>
        public void Add(Expression expr, int format)
        {
            Parameters.Add(expr);
            Formats.Add(format);
        }

        // Обязательное для Statement
        public override IEnumerable<Node> Children()
        {
            return this.Parameters.ToArray();
        }

        //Stage of the building Symbol Looking Table and Type Adjusting
        internal override void Walk(CompileContext context)
        {
            for (int i = 0; i < Parameters.Count; i++)
            {
                Expression s = Parameters[i];

                // A null parameter is reported with its 1-based position (the second one as
                // "argument2") and is not walked.
                if (s == null)
                    context.Errors.Add(new EasyLanguageError(this.SourceSpan.Start, ErrorCode.MissedExpression, "argument" + (i + 1).ToString()));
                else
                {
                    s.Walk(context);

                    // A parameter with a format must be numeric, because generation converts it to
                    // double.
                    if (context.CompilePass == CompilePass.CastChecking && Formats[i] > -1)
                        CheckCast(TypeDef.Numeric, s.Type, context, ErrorCode.NumericExpressionExpected);
                }
            }
        }

        internal override IEnumerable<CodeStatement> Generate(CodeDomGenerator g)
        {
            List<CodeExpression> expressions = new List<CodeExpression>();

            for (int i = 0; i < Parameters.Count; i++)
            {
                Expression s = Parameters[i];
                int format = Formats[i];

                CodeExpression exp = s.Generate(g);

                // For format 4 the emitted code is ((double)expr).ToString("f4"). A primitive
                // double literal skips the cast and is formatted directly, while any other
                // primitive literal, such as a string, is passed unchanged.
                if (format > -1)
                {
                    if (!(exp is CodePrimitiveExpression))
                        exp = new CodeCastExpression(typeof(double).Name, exp);

                    if (!(exp is CodePrimitiveExpression) || (exp as CodePrimitiveExpression).Value is double)
                        exp = new CodeMethodInvokeExpression(exp, "ToString", new CodePrimitiveExpression("f" + format.ToString()));
                }

                expressions.Add(exp);
            }

            // The method reference has no target object, so the call is emitted as an unqualified
            // Print(...) with the arguments in their source order.
            var s2 = new CodeExpressionStatement(
                new CodeMethodInvokeExpression(new CodeMethodReferenceExpression(null, "Print"), expressions.ToArray()));
            yield return g.PostProcess(s2, this);
        }
    }
}
