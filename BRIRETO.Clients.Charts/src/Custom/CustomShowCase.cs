/*
 * Draws point markers at a computed level on bars where a condition holds. CustomShowCase keeps
 * the coloring base's Calculate flow but replaces AdvancedTechnique: on a true CheckCondition,
 * Result gets the value of Expression, which defaults to "Input", and otherwise NaN. Initialize
 * switches the main series to a point chart. Recalculate compiles and initializes Expression
 * before allowing recalculation. ShowCase adds the boolean Condition, defaulting to "Input < 0",
 * and a title.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Details.Lines;
using BRIRETO.Clients.Charts.Dialogs;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Custom
{
    [TypeDescriptionProvider(typeof(ShowCaseTypeDescriptionProvider))]
    public abstract class CustomShowCase : CustomColoringIndicator
    {
        public CustomShowCase()
        {
            ShowRunners = false;
            Expression = "Input";
        }

        /// <summary>
        /// A string is assigned here, so the parameter type converts implicitly from expression
        /// text.
        /// </summary>
        private Utils.ExpressionParameters.ExpressedParameterDouble _Expression = "Input";

        [DisplayName("Marker Style")]
        [Category("Appearance")]
        public MarkerStyle MarkerStyle
        {
            get { return MainSeries.Style.MarkerStyle; }
            set { MainSeries.Style.MarkerStyle = value; }
        }

        [DisplayName("Marker Size")]
        [Category("Appearance")]
        [Editor(typeof(LineWidthEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(LineWidthConverter))]
        public int Size
        {
            get { return MainSeries.Style.Width; }
            // Shares MainSeries.Style.Width with the inherited Width, but has no negative check
            // and raises no change notification.
            set { MainSeries.Style.Width = value; }
        }

        [XmlSerializable]
        [Browsable(true)]
        [Category("Data")]
        [Description("Expression like High")]
        [DisplayName("Where to show")]
        public Utils.ExpressionParameters.ExpressedParameterDouble Expression
        {
            get { return _Expression; }
            set
            {
                // Unlike Condition, this setter raises no OnChanged.
                _Expression = value;
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            MainSeries.Style.ChartType = SeriesChartType.Point;
        }

        protected override void AdvancedTechnique()
        {
            // The base coloring step is not called, so no ExternalColoring is attached; only the
            // marker level is produced.
            if (CheckCondition())
            {
                Result.Value = Expression.Evaluate();
            }
            else
            {
                Result.Value = double.NaN;
            }
        }

        public override void Recalculate(TimeSeries.Indicators.RecalculateArg arg)
        {
            // Only Expression goes through the compile-and-initialize step here. While it stays
            // below Valid, for example after a swallowed exception, base.Recalculate does not run.
            if (Expression.State < ExpressionState.Valid)
                try
                {
                    if (Expression.State != ExpressionState.Compiled)
                        Expression.Compile(new Utils.CustomIndicatorCalculator(this));
                    Expression.Initialize(this);
                }
                catch { } //wait for more recalculations


            if (Expression.State >= ExpressionState.Valid)
                base.Recalculate(arg);
        }
    }

    [TimeSeries("Show Cases", "ShowCase", "Custom Indicators", AreaScale.Any)]
    public class ShowCase : CustomShowCase
    {
        [XmlSerializable]
        [Category("Data"), DisplayName("Short Name"), Description("Shortcut for the formula")]
        public string Name { get; set; } = string.Empty;

        private Utils.ExpressionParameters.ExpressedParameterBool _Condition = new Utils.ExpressionParameters.ExpressedParameterBool("Input < 0");
        
        public override string Title
        {
            get
            {
                // A non-empty Name wins; otherwise, with input X, the title reads "ShowCase(X,
                // Input < 0)".
                if (!string.IsNullOrEmpty(Name))
                    return Name;
                return "ShowCase(" + Input + ", " + Condition.Text + ")";
            }
        }

        [XmlSerializable]
        [Category("Data")]
        [Description("Expression like 'Input < 0'")]
        public Utils.ExpressionParameters.ExpressedParameterBool Condition
        {
            get { return _Condition; }
            set
            {
                _Condition = value;
                OnChanged(DataChangedMode.Insert);
            }
        }

        protected override bool CheckCondition()
        {
            return Condition.Evaluate();
        }

        protected override IEnumerable<DesignerVerbExt> GetVerbs()
        {
            // Exact type match, so subclasses get no verb.
            if (GetType() == typeof(ShowCase))
                yield return new DesignerVerbExt("Place to Libary...", true, VerbOpenWizard);
        }

        private void VerbOpenWizard(object obj, EventArgs args)
        {
            Charts.Custom.Dialogs.Rapid.RapidEditorForm.Execute(this);
        }
    }
}
