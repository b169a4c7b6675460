/*
 * Calculator for chart expressions. Names resolve against the chart's series, then its lines, then
 * contract properties, then the shared function solver, and the generated constructor receives the
 * ChartProfile as root.
 */
using BRIRETO.Clients.Charts.Profiles;

namespace BRIRETO.Clients.Charts.Expressions
{
    public class ChartCalculator : Calculator
    {
        private readonly ChartProfile _chart;

        public ChartCalculator(ChartProfile chart)
            : base(new SeriesNameSolver(chart), new LinesNameSolver(chart), Singleton<ContractPropertiesNameSolver>.Instance, Singleton<FunctionNameSolver>.Instance)
        {
            _chart = chart;
        }

        protected override string[] AdditionalAssemblies
        {
            // References Windows Forms and this assembly's own location so generated code can use
            // its types.
            get { return new string[] { "System.Windows.Forms.dll", typeof(ChartCalculator).Assembly.Location }; }
        }

        protected override string RootType
        {
            // Written as a short type name, so the generated source needs a using for
            // ChartProfile's namespace.
            get { return typeof(ChartProfile).Name; }
        }

        public override object Root
        {
            get { return _chart; }
        }
    }
}
