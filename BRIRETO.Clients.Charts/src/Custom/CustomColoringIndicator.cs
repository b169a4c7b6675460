/*
 * Colors price bars on which a per-bar condition holds. Each Calculate runs the base calculation
 * and then AdvancedTechnique. When CheckCondition is true, that step attaches an ExternalColoring
 * to the current InputData point and, if PaintBar, to the Close point, and sets Result to 1;
 * otherwise Result is NaN. The abstract base never colors because its CheckCondition returns
 * false. ColoringIndicator supplies a user-written boolean expression, which its Recalculate must
 * compile and initialize before the base recalculation is allowed to run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Details.Lines;
using BRIRETO.Clients.Charts.Dialogs;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Common;
using BRIRETO.Api.Values;
using BRIRETO.WinForms.Classes;
using BoolOnOffConverter = BRIRETO.Clients.WinForms.Classes.BoolOnOffConverter;

namespace BRIRETO.Clients.Charts.Custom
{
    [TypeDescriptionProvider(typeof(Utils.CITypeDescriptionProvider))]
    public abstract class CustomColoringIndicator : CustomIndicator
    {
        [Category("Appearance"), Browsable(true)]
        [Editor(typeof(LineWidthEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(LineWidthConverter))]
        public int Width
        {
            get { return MainSeries.Style.Width; }
            set
            {
                // Unchanged and negative values are ignored, while zero is accepted; the
                // style-change notification fires only when a value is actually stored.
                if (MainSeries.Style.Width != value)
                    if (value > -1)
                    {
                        MainSeries.Style.Width = value;
                        OnStyleChanged();
                    }
            }
        }

        private bool _includeCandlestickBody = true;

        [XmlSerializable()]
        [DisplayName("Incl. Candle Body")]
        [Category("Appearance")]
        [Description("Fill body with new color")]
        [TypeConverter(typeof(BoolOnOffConverter))]
        [DefaultValue(true)]
        public bool IncludeCandlestickBody
        {
            get { return _includeCandlestickBody; }
            set
            {
                if (IncludeCandlestickBody != value)
                {
                    _includeCandlestickBody = value;
                    // AdvancedTechnique reads this flag when it builds the coloring, so the change
                    // is reported as a data change and not just a style change.
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        protected int ColorerWidth
        {
            // Master width plus own width minus one: a master width of 2 and an own width of 3
            // give 4, so an own width of 1 keeps the bar at the master width.
            get { return MasterSeries.MainSeries.Style.Width + MainSeries.Style.Width -1; }
        }

        /// <summary>
        /// The default of false means this base class never colors anything; subclasses override it
        /// with a real test.
        /// </summary>
        protected virtual bool CheckCondition()
        {
            return false;
        }

        [Browsable(false)]
        public virtual bool PaintBar
        {
            get { return true; }
            set { }
        }

        protected virtual void AdvancedTechnique()
        {
            if (CheckCondition())
            {
                // A single ExternalColoring instance is shared by the input point and the close
                // point.
                ExternalColoring ce = new ExternalColoring(Color, IncludeCandlestickBody, PaintBar);

                InputData.PointStyles.Value.ExternalColor = ce;
                // Uses the same sum-minus-one widening as ColorerWidth, but starts from the Source
                // series width.
                InputData.PointStyles.Value.Width = Source.MainSeries.Style.Width + MainSeries.Style.Width - 1;

                if (PaintBar)
                {
                    Close.PointStyles.Value.ExternalColor = ce;
                    Close.PointStyles.Value.Width = ColorerWidth;
                }

                // The result point gets an empty color but keeps the same body and paint flags;
                // the value 1 marks the bar as colored.
                Result.PointStyles.Value.ExternalColor = new ExternalColoring(Color.Empty, ce.IncludeBody, ce.PaintBar);
                Result.Value = 1;
            }
            else
            {
                // NaN leaves the result undefined on bars that fail the condition.
                Result.Value = double.NaN;
            }
        }

        protected override void Calculate()
        {
            // The base calculation runs first, then the coloring step for the same bar.
            base.Calculate();
            AdvancedTechnique();
        }
    }

    [TimeSeries("Coloring", "Clr", "Custom Indicators", AreaScale.None)]
    public class ColoringIndicator : CustomColoringIndicator
    {
        private bool _paintBar = true;

        [XmlSerializable]
        [DisplayName("Short Name"), Category("Data"), Description("Shortcut for the formula")]
        public string Name { get; set; } = string.Empty;

        private Utils.ExpressionParameters.ExpressedParameterBool _condition = new Utils.ExpressionParameters.ExpressedParameterBool("Input < 0");

        public override string Title
        {
            get
            {
                // With an empty Name, input X and the default condition, the title reads
                // "Coloring(X, Input < 0)".
                if (string.IsNullOrEmpty(Name))
                    return "Coloring(" + Input + ", " + Condition.Text + ")";
                return Name;
            }
        }

        [XmlSerializable()]
        [DisplayName("Paint Bar")]
        [Category("Appearance")]
        [Description("Paint bar or Input only")]
        [TypeConverter(typeof(BoolOnOffConverter))]
        [DefaultValue(true)]
        [Browsable(true)]
        public override bool PaintBar
        {
            get { return _paintBar; }
            set
            {
                if (PaintBar != value)
                {
                    _paintBar = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        [XmlSerializable]
        [Category("Data")]
        [Description("Expression like 'Input < 0'")]
        public Utils.ExpressionParameters.ExpressedParameterBool Condition
        {
            get { return _condition; }
            set
            {
                // There is no equality check here, so every assignment raises a data change.
                _condition = value;
                OnChanged(DataChangedMode.Insert);
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            // Below Valid, the condition is compiled unless already compiled, then initialized.
            // Any exception is swallowed, leaving the state below Valid, so base.Recalculate is
            // skipped until a later call succeeds.
            if (Condition.State < ExpressionState.Valid)
                try
                {
                    if (Condition.State != ExpressionState.Compiled)
                        Condition.Compile(new Utils.CustomIndicatorCalculator(this));
                    Condition.Initialize(this);
                }
                catch { } //wait for more recalculations


            if (Condition.State >= ExpressionState.Valid)
                base.Recalculate(arg);
        }

        protected override bool CheckCondition()
        {
            return Condition.Evaluate();
        }

        protected override IEnumerable<DesignerVerbExt> GetVerbs()
        {
            // Exact type match, so subclasses do not offer the library verb.
            if (GetType() == typeof(ColoringIndicator))
                yield return new DesignerVerbExt("Place to Libary...", true, verbOpenWizard);
        }

        private void verbOpenWizard(object obj, EventArgs args)
        {
            Charts.Custom.Dialogs.Rapid.RapidEditorForm.Execute(this);
        }
    }
}
