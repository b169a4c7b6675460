/*
 * Represents an expression evaluated on another data stream. The stream is chosen either by a name
 * such as Data2 or by a numeric expression. The expression is Subs[0], and the number expression,
 * when given, is Subs[1]. Walk checks the stream name or the number's type, and Generate emits
 * Data(Of(n), expr).
 */
using System;
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Parser;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class OfDataExpression : Expression
    {
        private readonly string Name;

        private Expression Expr { get { return Subs[0]; } }

        /// <summary>
        /// NumData is null in the named form, which holds only one sub; the numeric form leaves
        /// Name null.
        /// </summary>
        private Expression NumData { get { return Subs.Count == 1 ? null : Subs[1]; } }

        public OfDataExpression(SourceSpan span, Expression expr, string Name) : base(span)
        {
            Subs.Add(expr);
            this.Name = Name;
        }

        public OfDataExpression(SourceSpan span, Expression expr, Expression numData) : base(span)
        {
            Subs.Add(expr);
            Subs.Add(numData);
        }

        internal override void Walk(CompileContext context)
        {
            switch (context.CompilePass)
            {
                case CompilePass.SymbolLooking:
                    // A named form must pass IsDataStream; the numeric form is checked for a
                    // numeric type during cast checking.
                    if (Expr == null) context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "indexed expression"));
                    if (NumData == null && !IsDataStream(Name)) context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.DataStreamExpected, Name));
                    break;
                case CompilePass.CastChecking:
                    if (NumData != null) CheckCast(TypeDef.Numeric, NumData.Type, context, ErrorCode.NumericExpressionExpected);
                    break;
            }
            // The pass-specific checks run before the base walk.
            base.Walk(context);
        }

        public override void EnforceSeries(CompileContext context, int depth)
        { Expr.EnforceSeries(context, depth); }

        public static bool IsDataStream(string name)
        {
            if (string.IsNullOrEmpty(name)) return false;
            int index;
            // The check ignores case, needs a length of 5 or 6, and needs a positive integer after
            // "data". So "Data2" and "data12" pass, while "Data0" and "Data123" fail.
            return name.ToLower().StartsWith("data") && name.Length < 7 && name.Length > 4 && int.TryParse(name.Substring(4), out index) && index > 0;
        }

        public override string ToString()
        {
            // Without a name or a number expression, stream 1 is shown.
            var number = "1";
            if (Name != null)
                number = Name.Substring(4);
            else if (NumData != null)
                number = NumData.ToString();

            return string.Format("Data(Of({1}), {0})", Expr, number);
        }

        public override TypeDef Type { get { return Expr.Type; } }

        internal override CodeExpression Generate(CodeDomGenerator g)
        {
            CodeExpression type_num;
            // The named form had its suffix validated as an integer by IsDataStream during symbol
            // lookup.
            if (Name != null)
                type_num = new CodePrimitiveExpression(int.Parse(Name.Substring(4)));
            else
                type_num = g.CastedToInt(NumData);

            return new CodeMethodInvokeExpression(new CodeMethodReferenceExpression(null, "Data"),
                    new CodeMethodInvokeExpression(new CodeMethodReferenceExpression(null, "Of"), type_num), Expr.Generate(g));
        }
    }
}
