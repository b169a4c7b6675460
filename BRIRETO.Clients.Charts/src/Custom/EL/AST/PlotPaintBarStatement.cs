/*
 * Colors bars as a plot style statement whose first expression is fixed to 1. Walk marks the unit
 * as a colorer. Generate assigns an ExternalColoring built from the color to
 * PointStyles.Value.ExternalColor of the target series, and it also sets the width when the
 * statement colors the result series directly.
 */
using System;
using System.Collections.Generic;
using System.CodeDom;
using System.Drawing;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class PlotPaintBarStatement : PlotStyleStatement
    {
        public PlotPaintBarStatement(string plotName, Expression color, Expression width) : base(new NumericConstExpression(1), color, width) { }

        protected override CodeExpression GenerateSeriesReference(CodeDomGenerator g)
        {
            // With no plotters the result series is colored. Otherwise the series at index
            // Plotters.Count is used, which is the one after the existing plotters.
            if (g.Context.Plotters.Empty)
                return RTInfo.ResultSeriesForPlotter;

            return g.Context.Plotters.GenerateSeriesReference(
                new CodePrimitiveExpression(g.Context.Plotters.Count));
        }

        internal override void Walk(CompileContext context)
        {
            base.Walk(context);

            context.CodeSmallUnit.Colorer = true;
        }

        protected override bool SeriesNoRequired { get { return false; } }

        internal override IEnumerable<CodeStatement> Generate(CodeDomGenerator g)
        {
            var stps = GenerateSeriesReference(g);
            CodeExpression lvalue = new CodeFieldReferenceExpression(stps, "PointStyles");
            // With no color, the statement's own Color property is used; a color constant is
            // generated directly, and any other expression is cast to Color.
            var color_expr = Color == null ?
                new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Color") :
                Color is ColorConstExpression ?
                Color.Generate(g) :
                g.CastedTo(Color, typeof(Color));

            // Colorer mode needs no plotters and a colorer unit. It sets the width from
            // ColorerWidth and takes the body flag from IncludeCandlestickBody; otherwise the flag
            // is true.
            var colorer = g.Context.Plotters.Empty && g.Context.Colorer;

            lvalue = new CodeFieldReferenceExpression(lvalue, "Value");
            CodeExpression include_hl;
            if (colorer)
            {
                var stmt = new CodeAssignStatement(
                    new CodePropertyReferenceExpression(lvalue, "Width"),
                    new CodePropertyReferenceExpression(null, "ColorerWidth"));

                yield return stmt;
                include_hl = new CodePropertyReferenceExpression(null, "IncludeCandlestickBody");
            }
            else
                include_hl = new CodePrimitiveExpression(true);

            // Only the type's simple name is referenced.
            color_expr = new CodeObjectCreateExpression(new CodeTypeReference(typeof(BRIRETO.Clients.Charts.Details.ExternalColoring).Name), color_expr, include_hl);
            lvalue = new CodeFieldReferenceExpression(lvalue, "ExternalColor");
            var assign = new CodeAssignStatement(lvalue, color_expr);
            yield return g.PostProcess(assign, this);
        }
    }
}
