/*
 * Compares a numeric field against either a literal or an arithmetic expression over other fields.
 * If RightExpression parses as a number it becomes a constant. Otherwise ParseExpression splits it
 * into operands and "{Op}" tokens, and CompileExpression chains them into ArithmeticField nodes,
 * each operand being a literal or a field looked up by name. The operation's sign and negate flags
 * then drive a FieldComparerFilter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.Filters;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Filtering.Conditions
{
    public class NumericalCondition<T, TNumeric> : Condition<T, TNumeric>
    {

        /// <summary>
        /// Encodes one of six comparisons as a sign of -1, 0 or 1 plus a negate flag.
        /// </summary>
        public class NumericalOperation : Operation
        {
            private static readonly string[] signs =
            {
                "<",
                "=",
                ">",
                ">=",
                "!=",
                "<="
            };

            private static readonly string[] names =
            {
                "Less",
                "Equal",
                "Greater",
                "NotLess",
                "NotEqual",
                "NotGreater"
            };

            public NumericalOperation(int sign, bool negate)
            {
                this.Sign = sign;
                this.Negate = negate;
            }

            public int Sign { get; }

            public bool Negate { get; }

            /// <summary>
            /// The index is Sign + 1, plus 3 when negated: Sign -1 gives "&lt;", the negated form
            /// gives index 3, "&gt;=", and Sign 0 negated gives "!=".
            /// </summary>
            public override string Text => signs[this.Sign + 1 + (this.Negate ? 3 : 0)];
            public override string Name => names[this.Sign + 1 + (this.Negate ? 3 : 0)];
        }

        public NumericalCondition(FieldProvider<T> fieldProvider, FieldWrapper<T, TNumeric> field) : base(fieldProvider, field)
        {
        }

        public override string RightExpression { get; set; } = string.Empty;

        protected override Filter<T> CreateFilter(Field<T, TNumeric> left)
        {
            var op = this.Operation as NumericalOperation;
            if (op == null)
            {
                return null;
            }
            // A value that parses as a double but not exactly as TNumeric, such as "2.5" for an
            // int field, is converted from the double instead, which gives a rounded integer.
            if (double.TryParse(this.RightExpression, out double parsed))
            {
                var value = TryParse(this.RightExpression, out TNumeric exact) ? exact : (TNumeric)Convert.ChangeType(parsed, typeof(TNumeric), NumberFormatInfo.CurrentInfo);

                return new FieldComparerFilter<T, TNumeric>(left, new ConstantField<T, TNumeric>(value), op.Sign, op.Negate);

            }
            // Text that is not a number is treated as an expression that refers to fields.
            var right = this.CompileExpression();
            return new FieldComparerFilter<T, TNumeric>(left, right, op.Sign, op.Negate);
        }

        protected Field<T, TNumeric> GetField(string fieldName)
        {
            // Numeric literals become constants; anything else is resolved as a field name, and
            // the lookup result is taken without a check.
            if (!TryParse(fieldName, out TNumeric value))
                return LookupField<TNumeric>(fieldName).ValueUnsafe();

            return new ConstantField<T, TNumeric>(value);
        }

        private Field<T, TNumeric> CompileExpression()
        {
            List<string> res = ParseExpression(this.RightExpression);
            Field<T, TNumeric> field = this.GetField(res[0]);

            // Folds from left to right with no precedence, so ["a", "Sub", "b", "Mult", "c"]
            // becomes (a - b) * c.
            for (int i = 1; i < res.Count; i += 2)
            {
                ArithmeticOperation op = GFEnum<ArithmeticOperation>.Parse(res[i]);
                Field<T, TNumeric> next = this.GetField(res[i + 1]);
                field = new ArithmeticField<T, TNumeric>(field, op, next);
            }

            return field;
        }

        public static List<string> ParseExpression(string expression)
        {
            // Splits on each operator in enum order. Every pass splits all current operand
            // segments, so the list always alternates operand, operator name, operand.
            var items = new List<string>() { expression };

            foreach (ArithmeticOperation op in GFEnum<ArithmeticOperation>.GetValues())
            {
                ParseExpression(items, op);
            }

            return items;
        }

        private static void ParseExpression(IList<string> items, ArithmeticOperation arithmeticOperation)
        {
            // Tokens are the enum name in braces, so "x{Sub}y{Sub}z" yields ["x", "Sub", "y",
            // "Sub", "z"].
            string op = $"{{{arithmeticOperation}}}";
            for (int i = 0; i < items.Count; i++)
            {
                string val = items[i];
                int pos = val.IndexOf(op, StringComparison.Ordinal);
                if (pos > -1)
                {
                    items[i] = val.Substring(0, pos);
                    items.Insert(i + 1, arithmeticOperation.ToString());
                    items.Insert(i + 2, val.Substring(pos + op.Length));
                    // Skips the inserted operator, so the next iteration examines the remainder,
                    // which may hold another copy of the same token.
                    i++;
                }
            }
        }



        public static bool TryParse(string valuestring, out TNumeric value)
        {
            // The text must first parse as a double; the original string is then converted to
            // TNumeric with the current culture. A failed conversion, such as "2.5" into an int,
            // is swallowed and reported as false.
            bool doubleParsed = double.TryParse(valuestring, out double valueD);
            if (doubleParsed)
            {
                try
                {

                    value = (TNumeric)Convert.ChangeType(valuestring, typeof(TNumeric),
                        NumberFormatInfo.CurrentInfo);
                    return true;
                }
                catch { }
            }

            value = default(TNumeric);
            return false;
        }

        /// <summary>
        /// Builds a fresh set on each call, which still matches a stored operation because
        /// Operation equality compares Name.
        /// </summary>
        public override IEnumerable<Operation> Operations => new[]
        {
            new NumericalOperation(0,false),
            new NumericalOperation(-1,false),
            new NumericalOperation(1,false),
            new NumericalOperation(0,true),
            new NumericalOperation(-1,true),
            new NumericalOperation(1,true)
        };

        public override string ReadableExpression
        {
            get
            {
                // A lone literal is shown in its normalized TNumeric form; in an expression, each
                // operator token is replaced by its display text from FieldFactory.
                var parts = ParseExpression(this.RightExpression);
                if (parts.Count == 1 && TryParse(parts[0], out TNumeric val))
                {
                    return val.ToString();
                }

                string res = parts[0];
                for (int i = 1; i < parts.Count; i += 2)
                {
                    res +=
                        $" {FieldFactory.ArithmeticOperationText[(int)GFEnum<ArithmeticOperation>.Parse(parts[i])]} {parts[i + 1]}";
                }

                return res;
            }
        }
    }
}
