/*
 * Compiles plot statements of the chart scripting language into CodeDOM assignments on a plotted
 * series. In the SymbolLooking pass PlotStatement registers its subseries with context.Plotters,
 * passing whatever color and width are known as constants, and records which of them the
 * registered definition already holds. CastChecking then requires numeric operands. Generate emits
 * up to three statements, in order: a point color, a point width, then the value, aimed either at
 * the current point or at a point some bars back. PlotStyleStatement reuses that generation
 * without a value, picks the series by number instead of by registration, and runs its own checks,
 * including ConstantOptimization.
 */
using System;
using System.Collections.Generic;
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.TimeSeries;
using System.Drawing;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    // 'plot1' в качестве обрабатываемого выражения имеет PlotStatement
    internal class PlotStatement : Statement
    {
        /// <summary>
        /// Value, Color, Width and Offset may each be null; PlotStyleStatement always passes null
        /// for Value and Offset.
        /// </summary>
        protected readonly Expression Value;
        protected readonly Expression Color;
        protected readonly Expression Width;
        protected readonly Expression Offset;
        private readonly string _subseriesName;
        private readonly int _subseriesNo;
        private readonly IdentifierExpression _seriesChartType;
        /// <summary>
        /// Set in SymbolLooking when the registered subseries already carries the compile-time
        /// color, so Generate can skip emitting a color assignment; PlotStyleStatement never sets
        /// it, so there it stays false.
        /// </summary>
        private bool _isDefaultColor;
        /// <summary>
        /// True only when Width is a numeric constant equal to the registered width; it lets
        /// Generate skip the width assignment.
        /// </summary>
        private bool _isDefaultWidth;
        /// <summary>
        /// Result of Plotters.AddPlot in SymbolLooking; the base GenerateSeriesReference reads it,
        /// so that pass must run before Generate. It stays null if AddPlot returns null.
        /// </summary>
        private SubseriesDef _subseriesDef;

        public PlotStatement(int SubseriesNo, string SubseriesName, Expression expr_value, Expression expr_color, Expression expr_width, Expression expr_offset, IdentifierExpression SeriesChartType)
            : base()
        {
            _subseriesNo = SubseriesNo;
            _subseriesName = StripQuotes(SubseriesName); //for example 'MA'
            _seriesChartType = SeriesChartType;

            Value = expr_value;
            Color = expr_color;
            Width = expr_width;
            Offset = expr_offset;
        }

        public override IEnumerable<Node> Children()
        {
            yield return this.Value;
            yield return this.Color;
            yield return this.Width;
            yield return this.Offset;
            yield return this._seriesChartType;
        }

        internal override void Walk(CompileContext context)
        {
            // Children are walked on every pass before the checks below, so their types are
            // settled by the time CastChecking reads them.
            WalkNull(this.Value, context);
            WalkNull(this.Color, context);
            WalkNull(this.Width, context);
            WalkNull(this.Offset, context);

            // This check runs on every pass, not only SymbolLooking; a plot without a value is
            // reported and is neither registered nor type-checked.
            if (Value == null)
            {
                context.Errors.Add(new EasyLanguageError(this.SourceSpan.Start, ErrorCode.IncorrectPlotStatement, _subseriesName));
                return;
            }

            switch (context.CompilePass)
            {
                case CompilePass.SymbolLooking:
                    if (context.Target != CompileTarget.Indicator)
                        context.Errors.Add(new EasyLanguageError(this.SourceSpan.Start, ErrorCode.PlottingIsNotAllowed, _subseriesName));
                    else
                    {
                        IdentifierExpression seriesChartTypeExpr = _seriesChartType;
                        // An unknown chart type name is reported and then dropped, so the plot is
                        // still registered, just with no chart type.
                        if (seriesChartTypeExpr != null && !Plotters.IsValidSeriesChartType(seriesChartTypeExpr.Name))
                        {
                            context.Errors.Add(new EasyLanguageError(seriesChartTypeExpr.SourceSpan.Start, ErrorCode.IncorrectPlotStyle, seriesChartTypeExpr.Name));
                            seriesChartTypeExpr = null;
                        }
                        // Only constant colors are known at compile time. A named color goes
                        // through Color.FromName, and a numeric constant is truncated to int and
                        // read as an ARGB value. Any other expression leaves Color.Empty here and
                        // is assigned at run time.
                        Color color = System.Drawing.Color.Empty;
                        if (Color is ColorConstExpression)
                            color = System.Drawing.Color.FromName((Color as ColorConstExpression).Value);
                        else
                        {
                            if (Color is NumericConstExpression)
                                color = System.Drawing.Color.FromArgb((int)(Color as NumericConstExpression).Value);
                        }

                        // Width defaults to 1.0 unless it is a numeric constant; a computed width
                        // is registered as 1.0 and then assigned by the generated code.
                        double width = 1.0;
                        if (Width is NumericConstExpression)
                            width = (Width as NumericConstExpression).Value;

                        _subseriesDef = context.Plotters.AddPlot(_subseriesNo, _subseriesName, color, width, seriesChartTypeExpr != null ? seriesChartTypeExpr.Name : null);
                        if (_subseriesDef != null)
                        {
                            // The flags compare against what the returned definition holds, not
                            // against what was passed to AddPlot.
                            _isDefaultColor = _subseriesDef.Properties.Color == color;
                            _isDefaultWidth = Width is NumericConstExpression && _subseriesDef.Properties.Width == width;
                        }
                    }
                    break;

                case CompilePass.CastChecking:
                    // Value, and any Width and Offset, must be numeric. Color must be numeric too
                    // unless it is a named color constant, because a numeric color is taken as an
                    // ARGB integer.
                    this.CheckCast(TypeDef.Numeric, Value.Type, context, ErrorCode.NumericExpressionExpected);

                    if (this.Width != null)
                        this.CheckCast(TypeDef.Numeric, this.Width.Type, context, ErrorCode.NumericExpressionExpected);

                    if (this.Color != null && !(this.Color is ColorConstExpression))
                        this.CheckCast(TypeDef.Numeric, this.Color.Type, context, ErrorCode.NumericExpressionExpected);

                    if (this.Offset != null)
                        this.CheckCast(TypeDef.Numeric, this.Offset.Type, context, ErrorCode.NumericExpressionExpected);
                    break;
            }
        }

        /// <summary>
        /// Virtual so PlotStyleStatement can address a series by number instead of by the
        /// SubseriesDef registered in SymbolLooking.
        /// </summary>
        protected virtual CodeExpression GenerateSeriesReference(CodeDomGenerator g)
        {
            return g.Context.Plotters.GenerateSeriesReference(_subseriesDef);
        }

        internal override IEnumerable<CodeStatement> Generate(CodeDomGenerator g)
        {
            CodeExpression series = GenerateSeriesReference(g);
            CodeExpression prev_reference;
            // Style changes go to the series' PointStyles. With an Offset the target becomes
            // PointStyles[offset, SeriesOrder.Back], which is the same point that the value
            // assignment below addresses.
            CodeExpression colors = prev_reference = new CodeFieldReferenceExpression(series, "PointStyles");

            if (Offset != null)
                prev_reference = new CodeIndexerExpression(colors, g.CastedToInt(Offset), new CodeSnippetExpression(typeof(SeriesOrder).Name + "." + SeriesOrder.Back.ToString()));

            // A color already held by the registered subseries is not reassigned on each run. A
            // color constant is emitted as generated; any other expression is cast to
            // System.Drawing.Color.
            if (Color != null && !_isDefaultColor)
            {
                CodeExpression color_reference = new CodeFieldReferenceExpression(prev_reference, "Color");

                var res = new CodeAssignStatement(color_reference,
                    Color is ColorConstExpression ? Color.Generate(g) : g.CastedTo(Color, typeof(System.Drawing.Color)));
                yield return g.PostProcess(res, this);
            }

            // The width expression passes through CastedToInt before assignment, and it is skipped
            // when it equals the registered constant width.
            if (Width != null && !_isDefaultWidth)
            {
                // prev_reference is replaced below before the value is assigned, so this width
                // target does not change where the value goes.
                prev_reference = new CodeFieldReferenceExpression(prev_reference, "Width");

                var res = new CodeAssignStatement(prev_reference,
                    g.CastedToInt(Width));
                yield return g.PostProcess(res, this);
            }

            // The value target mirrors the style target: series[offset, SeriesOrder.Back] with an
            // Offset, otherwise series.Value for the current point.
            if (Offset != null)
                prev_reference = new CodeIndexerExpression(series, g.CastedToInt(Offset), RTInfo.GetEnum(SeriesOrder.Back));
            else
                prev_reference = new CodeFieldReferenceExpression(series, "Value");

            CodeExpression value = null;
            // Value is null only for PlotStyleStatement. NaN is written only when neither a color
            // nor a width is given, so a style call with just a series number writes NaN, while
            // one with a color or width leaves the value unchanged.
            if (Value != null)
                value = Value.Generate(g);
            else if (Color == null && Width == null)
                value = RTInfo.DoubleNaN;

            if (value != null)
            {
                var res = new CodeAssignStatement(prev_reference, value);
                yield return g.PostProcess(res, this);
            }
        }
    }

    // plotstyle() - не совместимо с EA
    internal class PlotStyleStatement : PlotStatement
    {
        /// <summary>
        /// Series number expression; a numeric constant is resolved at compile time, and any other
        /// expression is passed on as an int expression.
        /// </summary>
        private readonly Expression SeriesNo;

        /// <summary>
        /// Passes -1 and an empty name to the base, with no value, offset or chart type, so only
        /// Color, Width and the series number drive generation.
        /// </summary>
        public PlotStyleStatement(Expression expr_seriesno, Expression expr_color, Expression expr_width)
            : base(-1, string.Empty, null, expr_color, expr_width, null, null)
        {
            this.SeriesNo = expr_seriesno;
        }

        public override IEnumerable<Node> Children()
        {
            var list = new List<Node>(base.Children());
            list.Add(this.SeriesNo);

            return list;
        }

        /// <summary>
        /// Virtual so a subclass can make the series number optional; when this is true, a missing
        /// number is reported in SymbolLooking.
        /// </summary>
        protected virtual bool SeriesNoRequired
        {
            get { return true; }
        }

        /// <summary>
        /// Replaces the base Walk entirely. No AddPlot registration happens, _subseriesDef stays
        /// null, and the default-color and default-width flags stay false, so any color or width
        /// given is always emitted.
        /// </summary>
        internal override void Walk(CompileContext context)
        {
            WalkNull(this.SeriesNo, context);
            WalkNull(this.Color, context);
            WalkNull(this.Width, context);

            switch (context.CompilePass)
            {
                case CompilePass.SymbolLooking:
                    if (context.Target != CompileTarget.Indicator)
                        context.Errors.Add(new EasyLanguageError(this.SourceSpan.Start, ErrorCode.PlottingIsNotAllowed, string.Empty));

                    if (SeriesNoRequired && SeriesNo == null)
                        context.Errors.Add(new EasyLanguageError(this.SourceSpan.Start, ErrorCode.MissedExpression, "series number"));
                    break;

                case CompilePass.CastChecking:
                    if (this.SeriesNo != null)
                        this.CheckCast(TypeDef.Numeric, this.SeriesNo.Type, context, ErrorCode.NumericExpressionExpected);

                    if (this.Width != null)
                        this.CheckCast(TypeDef.Numeric, this.Width.Type, context, ErrorCode.NumericExpressionExpected);

                    if (this.Color != null && !(this.Color is ColorConstExpression))
                        this.CheckCast(TypeDef.Numeric, this.Color.Type, context, ErrorCode.NumericExpressionExpected);
                    break;

                case CompilePass.ConstantOptimization:
                    // Only a constant number can be checked here. An undeclared number is accepted
                    // only when it is 1 or less and the unit has Colorer set: for example, an
                    // undeclared 3 is always an error, and an undeclared 1 passes only with
                    // Colorer.
                    if (this.SeriesNo is NumericConstExpression)
                    {
                        int no = (int)(this.SeriesNo as NumericConstExpression).Value;

                        if (!context.Plotters.IsDeclared(no))
                        {
                            if (no > 1 || !context.CodeSmallUnit.Colorer)
                                context.Errors.Add(new EasyLanguageError(this.SourceSpan.Start, ErrorCode.IncorrectPlotStatement, this.SeriesNo));
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// A constant number is mapped through Plotters.MapIndex at compile time and emitted as a
        /// literal. Otherwise the number expression, converted to int, is passed to the series
        /// reference as is.
        /// </summary>
        protected override CodeExpression GenerateSeriesReference(CodeDomGenerator g)
        {
            if (this.SeriesNo is NumericConstExpression)
            {
                int no = (int)(this.SeriesNo as NumericConstExpression).Value;
                no = g.Context.Plotters.MapIndex(no);

                return g.Context.Plotters.GenerateSeriesReference(new CodePrimitiveExpression(no));
            }

            return g.Context.Plotters.GenerateSeriesReference(g.CastedToInt(this.SeriesNo));
        }
    }
}
