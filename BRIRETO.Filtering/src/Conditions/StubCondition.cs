/*
 * Holds a condition's field, operation and expression as three raw, unparsed strings.
 */
namespace BRIRETO.Filtering.Conditions
{
    internal class StubCondition
    {
        public readonly string field;
        public readonly string op;
        public readonly string expr;

        public StubCondition(string field, string op, string expr)
        {
            this.field = field;
            this.op = op;
            this.expr = expr;
        }
    }
}
