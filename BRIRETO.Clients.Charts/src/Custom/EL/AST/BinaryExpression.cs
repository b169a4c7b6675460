/*
 * Compiles an infix operation on the two operands held in Subs: arithmetic, comparison, boolean,
 * bitwise, or crosses over/under. Walk gives crosses operands one bar of history. For arithmetic
 * only, it allows + alone when the left operand is a string and otherwise requires both operands
 * to be numeric. Type is bool or bool series for every operation that is not arithmetic, and the
 * operands' combined type otherwise. Generate emits MathEL calls for crosses and runtime
 * replacement calls for non-string equality. Every other operation becomes a CodeDom operator
 * whose boolean or bitwise form depends on whether it is inside a crosses operand.
 */
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using System;
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class BinaryExpression : Expression
    {
        private readonly BinaryOperation Operation;
        /// <summary>
        /// The setter lets the left operand be replaced after construction.
        /// </summary>
        internal            Expression   Left
        {
            get => Subs[0];
            set => Subs[0] = value;
        }

        private Expression Right => Subs[1];


        public BinaryExpression(SourceSpan span, BinaryOperation op, Expression first, Expression second) : base(span)
        {
            Operation = op;
            Subs.Add(first);
            Subs.Add(second);
        }

        internal override void Walk(CompileContext context)
        {
            switch (context.CompilePass)
            {
                case CompilePass.SymbolLooking:
                    // Only a missing right operand is reported here; a missing left operand is
                    // reported in CastChecking.
                    if (Right == null)
                    {
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "right part of binary expression"));
                    }
                    break;
                case CompilePass.TypeAdjustment:
                    // Both operands of a crosses operation are forced into series of depth 1 by
                    // the inherited EnforceSeries, which forwards to each operand.
                    if (Operation == BinaryOperation.CrossesOver || Operation == BinaryOperation.CrossesUnder)
                    {
                        EnforceSeries(context, 1);
                    }
                    break;
                case CompilePass.CastChecking:
                    if (Left == null)
                    {
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "left part of binary expression"));
                    }
                    else if (Right != null && !CheckCast(Left, Right, context) && !IsLogical)
                    {
                        // Only arithmetic operations whose operand types CheckCast rejected get
                        // this far; comparisons and boolean operators skip these checks. When the
                        // left operand is a string only + is allowed, so for example s - 1 reports
                        // WrongStringOperation.
                        if (Left.Type.IsConvertedTo(TypeDef.String))
                        {
                            if (Operation != BinaryOperation.Add)
                            {
                                context.Errors.Add(new EasyLanguageError(Left.SourceSpan.Start, ErrorCode.WrongStringOperation, Operation));
                            }
                        }
                        else
                        {
                            // if one operand is numeric then another must be either numeric too or convertable to numeric type
                            if (!Left.Type.IsConvertedTo(TypeDef.Numeric))
                            {
                                context.Errors.Add(new EasyLanguageError(Left.SourceSpan.Start, ErrorCode.NumericExpressionExpected, Left));
                            }

                            if (!Right.Type.IsConvertedTo(TypeDef.Numeric))
                            {
                                context.Errors.Add(new EasyLanguageError(Right.SourceSpan.Start, ErrorCode.NumericExpressionExpected, Right));
                            }
                        }
                    }
                    break;
            }
            // The operands are walked after this node's own checks on every pass.
            base.Walk(context);
        }

        public override string ToString()
        {
            // A missing left operand prints as empty text and a missing right operand prints as
            // UNKNOWN.
            return $"({Left?.ToString() ?? String.Empty} {OpToStr(Operation)} {Right?.ToString() ?? "UNKNOWN"})";
        }

        /// <summary>
        /// Both equality kinds print as ==, and any operation not listed falls back to its enum
        /// name.
        /// </summary>
        private static string OpToStr(BinaryOperation Operation)
        {
            switch (Operation)
            {
                case BinaryOperation.Add:
                    return "+";
                case BinaryOperation.Subtract:
                    return "-";

                case BinaryOperation.Multiply:
                    return "*";
                case BinaryOperation.Divide:
                    return "/";
                case BinaryOperation.Modulus:
                    return "mod";

                case BinaryOperation.Assign:
                    return "=";

                case BinaryOperation.IdentityInequality:
                    return "!=";

                case BinaryOperation.IdentityEquality:
                    return "==";

                case BinaryOperation.ValueEquality:
                    return "==";

                case BinaryOperation.BitwiseOr:
                    return "|";

                case BinaryOperation.BitwiseAnd:
                    return "&";

                case BinaryOperation.BooleanOr:
                    return "||";

                case BinaryOperation.BooleanAnd:
                    return "&&";

                case BinaryOperation.LessThan:
                    return "<";

                case BinaryOperation.LessThanOrEqual:
                    return "<=";

                case BinaryOperation.GreaterThan:
                    return ">";

                case BinaryOperation.GreaterThanOrEqual:
                    return ">=";

                case BinaryOperation.CrossesOver:
                    return "crosses over";

                case BinaryOperation.CrossesUnder:
                    return "crosses under";
                default:
                    return Operation.ToString();
            }
        }

        public override TypeDef Type
        {
            get
            {
                // Every operation that is not arithmetic, including comparisons and crosses,
                // yields bool. The result becomes a bool series when either operand is a series.
                if (IsLogical)
                {
                    if (Left.Type.ComplexType == ComplexType.Series || Right.Type.ComplexType == ComplexType.Series)
                        return TypeDef.BoolSeries;
                    else
                        return TypeDef.Bool;
                }
                else
                {
                    // When the two types differ, TypeDef.Combine decides the result.
                    if (Left.Type.Equals(Right.Type))
                        return Left.Type;
                    else
                        return Left.Type.Combine(Right.Type);
                }
            }
        }

        /// <summary>
        /// Only these five operations count as arithmetic; IsLogical treats all others as logical.
        /// </summary>
        private bool IsArithmetic => Operation == BinaryOperation.Add || Operation == BinaryOperation.Divide
          || Operation == BinaryOperation.Modulus || Operation == BinaryOperation.Multiply || Operation == BinaryOperation.Subtract;

        public bool IsLogical => !IsArithmetic;

        /// <summary>
        /// Boolean and bitwise and/or share one path: their operands are converted to bool unless
        /// they are generated inside a crosses operand.
        /// </summary>
        private bool IsBoolean => Operation == BinaryOperation.BitwiseAnd || Operation == BinaryOperation.BitwiseOr
          || Operation == BinaryOperation.BooleanAnd || Operation == BinaryOperation.BooleanOr;

        internal override CodeExpression Generate(CodeDomGenerator g)
        {
            CodeExpression code;

            if (Operation == BinaryOperation.CrossesOver || Operation == BinaryOperation.CrossesUnder)
            {
                // The counter marks that operands are being generated inside a crosses operation.
                // The finally block restores it even if generation throws, so later nodes see the
                // correct value.
                g.SeriesOffsetRequired += 1;

                try
                {
                    // Emits MathEL.<enum member name>(left, right), so the enum names have to
                    // match MathEL's method names.
                    code = new CodeMethodInvokeExpression(
                            new CodeMethodReferenceExpression(
                                new CodeTypeReferenceExpression(typeof(MathEL).Name), Operation.ToString()),
                            Left.Generate(g),
                            Right.Generate(g));
                }
                finally
                {
                    g.SeriesOffsetRequired -= 1;
                }
            }
            else
            {
                // The emitted operator is the CodeBinaryOperatorType member with the same numeric
                // value as the BinaryOperation.
                var curBinOp = (CodeBinaryOperatorType)Operation;

                if (Operation == BinaryOperation.BooleanAnd || Operation == BinaryOperation.BooleanOr
                  || Operation == BinaryOperation.BitwiseAnd || Operation == BinaryOperation.BitwiseOr)
                {
                    // Inside a crosses operand, a series result uses the bitwise forms, so for
                    // example "a and b" becomes a & b. Everywhere else, bitwise and/or are emitted
                    // as short-circuit && and ||.
                    if (Type.ComplexType == ComplexType.Series && g.SeriesOffsetRequired > 0)
                    {
                        switch (Operation)
                        {
                            case BinaryOperation.BooleanOr:
                                curBinOp = CodeBinaryOperatorType.BitwiseOr;
                                break;
                            case BinaryOperation.BooleanAnd:
                                curBinOp = CodeBinaryOperatorType.BitwiseAnd;
                                break;
                        }
                    }
                    else
                    {
                        switch (Operation)
                        {
                            case BinaryOperation.BitwiseOr:
                                curBinOp = CodeBinaryOperatorType.BooleanOr;
                                break;
                            case BinaryOperation.BitwiseAnd:
                                curBinOp = CodeBinaryOperatorType.BooleanAnd;
                                break;
                        }
                    }
                }

                if (curBinOp == CodeBinaryOperatorType.IdentityEquality
                  || curBinOp == CodeBinaryOperatorType.IdentityInequality
                  || curBinOp == CodeBinaryOperatorType.ValueEquality)
                {
                    // Unless either side is a string, both operands are converted to Series and
                    // passed to the method chosen by RTInfo.GetEqualReplacement: true selects it
                    // for == and false for !=. This returns early, so no operator expression is
                    // built.
                    if (Left.Type.PrimitiveType != PrimitiveType.String && Right.Type.PrimitiveType != PrimitiveType.String)
                    {
                        var PrevOp_L = g.CastedTo(Left, typeof(Series));
                        var PrevOp_R = g.CastedTo(Right, typeof(Series));

                        return new CodeMethodInvokeExpression(
                                RTInfo.GetEqualReplacement(curBinOp != CodeBinaryOperatorType.IdentityInequality), PrevOp_L,
                                PrevOp_R);
                    }
                }

                CodeExpression PrevOp_Left;
                CodeExpression PrevOp_Right;
                // Operators other than and/or, and and/or inside a crosses operand, use each
                // operand's own code. Elsewhere and/or get both operands converted to bool.
                if (!IsBoolean || g.SeriesOffsetRequired > 0)
                {
                    PrevOp_Left = Left.Generate(g);
                    PrevOp_Right = Right.Generate(g);
                    if (curBinOp == CodeBinaryOperatorType.Divide)
                    {
                        // Dividing two integer constants casts the left one to double. If both are
                        // emitted as integer literals, C# still divides in floating point, so 7 /
                        // 2 gives 3.5 rather than 3.
                        if (Left is NumericConstExpression numL && Right is NumericConstExpression numR &&
                            numL.IsInteger && numR.IsInteger)
                        {
                            PrevOp_Left = new CodeCastExpression(typeof(double), PrevOp_Left);
                        }
                    }
                }
                else
                {
                    PrevOp_Left = g.CastedToBool(Left);
                    PrevOp_Right = g.CastedToBool(Right);
                }

                return new CodeBinaryOperatorExpression(PrevOp_Left, curBinOp, PrevOp_Right);
            }

            // Only the crosses branch reaches this line; every other path returns directly.
            return code;
        }
    }
}
