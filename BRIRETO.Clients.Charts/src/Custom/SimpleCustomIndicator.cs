/*
 * Plots the value of a user-written numeric expression on each bar. Recalculate compiles and
 * initializes the expression when it has text and is not yet valid, then lets the base
 * recalculate. Each Calculate runs the base calculation and stores the evaluated expression in
 * Result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Custom.Utils.ExpressionParameters;
using BRIRETO.Clients.Charts.Dialogs;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Custom
{
    [TimeSeries("Simple Indicator", "Expr", "Custom Indicators", AreaScale.Any)]
    public class SimpleCustomIndicator : CustomIndicator
    {
        /// <summary>
        /// Starts with no expression text, which Recalculate treats as not needing compilation.
        /// </summary>
        private ExpressedParameterDouble _expression = new ExpressedParameterDouble();

        [XmlSerializable]
        [Category("Data"), DisplayName("Short Name"), Description("Shortcut for the formula")]
        public string Name { get; set; } = string.Empty;

        public override string Title
        {
            get
            {
                string name = "SimpleCustom";
                if (!string.IsNullOrEmpty(Name))
                    name = Name;
                // Unlike the other titles, Name replaces only the prefix: input X with "SMA(Input,
                // 50, 0)" gives "SimpleCustom(X, SMA(Input, 50, 0))".
                name += "(" + Input + ", " + Expression.Text + ")";
                return name;
            }
        }

        [XmlSerializable]
        [Category("Data")]
        [Description("Expression like SMA(Input, 50, 0)")]
        public ExpressedParameterDouble Expression
        {
            get { return _expression; }
            set
            {
                _expression = value;
                OnChanged(DataChangedMode.Insert);
            }
        }

        protected override void Calculate()
        {
            base.Calculate();
            
            double value = Expression.Evaluate();

            Result.Value = value;
        }

        public override void Recalculate(RecalculateArg arg)
        {
            // Compilation is skipped for empty text and for the Parsed state; otherwise it follows
            // the same compile-then-initialize pattern, and exceptions are swallowed.
            if (!string.IsNullOrEmpty(Expression.Text) && Expression.State < ExpressionState.Valid && Expression.State != ExpressionState.Parsed)
                try
                {
                    if (Expression.State != ExpressionState.Compiled)
                        Expression.Compile(new Utils.CustomIndicatorCalculator(this));
                    Expression.Initialize(this);
                }
                catch { } //wait for more recalculations


            // With empty text, recalculation proceeds even though nothing was compiled; otherwise
            // it waits until the expression reaches Valid.
            if (string.IsNullOrEmpty(Expression.Text) || Expression.State >= ExpressionState.Valid)
                base.Recalculate(arg);
        }

        protected override IEnumerable<DesignerVerbExt> GetVerbs()
        {
            // Exact type match, so subclasses get no verb.
            if (GetType() == typeof(SimpleCustomIndicator))
                yield return new DesignerVerbExt("Place to Libary...", true, verbOpenWizard);
        }

        private void verbOpenWizard(object obj, EventArgs args)
        {
            Charts.Custom.Dialogs.Rapid.RapidEditorForm.Execute(this);
        }
    }
}
