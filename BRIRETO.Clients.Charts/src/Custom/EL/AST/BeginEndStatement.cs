/*
 * Widens a block's source span to cover a contained statement, comparing locations by line first
 * and then by column.
 */
using BRIRETO.Clients.Charts.Custom.EL.Parser;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class BeginEndStatement : GroupStatement
    {
        /// <summary>
        /// For example, a block spanning 3:5-7:1 given a statement spanning 2:10-8:4 ends up
        /// spanning 2:10-8:4. A null statement leaves the span unchanged.
        /// </summary>
        internal void AdjustSpan(Statement sub)
        {
            if (sub == null)
                return;

            var thisstart = this.SourceSpan.Start;
            var thisend = this.SourceSpan.End;

            var substart = sub.SourceSpan.Start;
            if (substart.Line < thisstart.Line || (substart.Line == thisstart.Line && substart.Column < thisstart.Column))
            {
                SourceSpan.Start = new SourceLocation(substart.Line, substart.Column);
            }

            var subend = sub.SourceSpan.End;
            if (subend.Line > thisend.Line || (subend.Line == thisend.Line && subend.Column > thisend.Column))
            {
                SourceSpan.End = new SourceLocation(subend.Line, subend.Column);
            }
        }
    }
}
