/*
 * Compiles the expressions of custom indicators (expression inputs, Rapid and simple indicators,
 * colouring conditions) against a CustomIndicator root: its members, the built-in indicators,
 * contract properties, true/false, the chart's indicators and the math functions.
 */
using System.Linq;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.Custom.Utils.NameSolvers;
using BRIRETO.Clients.Charts.Expressions;

namespace BRIRETO.Clients.Charts.Custom.Utils
{
    internal class CustomIndicatorCalculator : Calculator
    {
        private readonly CustomIndicator _indicator;

        public CustomIndicatorCalculator(CustomIndicator indicator)
            : base(new ContractInfoNameSolver(), new CustomIndicatorNameSolver(), new TrueFalseNameSolver(),
                new FunctionNameSolver(), new FilteredFunctionNameSolver(typeof(MathEL)))
        {
            _indicator = indicator;
            if (indicator?.Profile != null)
                NameSolvers.Add(new ChartIndicatorsNameSolver(indicator.Profile));
        }

        protected override string[] AdditionalAssemblies
            => Compilation.AssemblyReferences.Of(typeof(CustomIndicator).Assembly).ToArray();

        protected override string RootType => typeof(CustomIndicator).FullName;

        public override object Root => _indicator;
    }
}
