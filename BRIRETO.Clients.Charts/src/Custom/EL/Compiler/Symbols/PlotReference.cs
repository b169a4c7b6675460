/*
 * Stands for a plot output, named "Plot" plus its index and typed as a numeric series, that
 * indicator code can read and write. References go through the context's plotter index mapping
 * rather than a declared field. For that reason it emits no declaration, keeps no history and
 * always reports itself as used and assigned.
 */
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.AST;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
    internal class PlotReference : Symbol
    {
        private readonly int Index;

        public PlotReference(int indx) : base("Plot" + indx, TypeDef.NumericSeries, Scope.Local, CompileTarget.Indicator)
        {
            Index = indx;
        }

        internal override CodeExpression GetCodeDomReference(CodeDomGenerator g)
        {
            return g.Context.Plotters.GenerateSeriesReference(new CodePrimitiveExpression(g.Context.Plotters.MapIndex(Index)));
        }

        internal override string EnforceSeries(CompileContext context, int depth)
        {
            //cannot be indexed - no history
            return null;
        }

        public override bool CanKeepHistory { get { return false; } }
        public override bool IsMutable { get { return true; } }
        public override AssignmentStatus IsAssigned { get { return AssignmentStatus.Unambiguously; } }
        public override bool Used
        {
            get { return true; }
            // Writes are ignored, so the symbol is never dropped from generated code.
            set { }
        }

        internal override CodeTypeMember GetCodeDomDeclaration() { return null; }
    }
}
