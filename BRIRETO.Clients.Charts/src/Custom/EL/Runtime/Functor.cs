/*
 * Base for compiled EL functions that expose their result as a series. The numeric result
 * ret_value is registered with a CallDependency and filled lazily. Reading Value, or any Series
 * member that goes through it, runs Calculate whenever the dependency is not marked calculated.
 * Calculate runs Initialize once, then the subclass's PerformCalculations, then PostCalculate;
 * PreCalculate passes new-bar notices to the dependency. The helpers at the end forward to the
 * current indicator context.
 */
using System;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Functionals;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;

// ReSharper disable once CheckNamespace
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime {
    public abstract class Functor : Series, IHistorical {
        protected numeric tmp_test_var;

        protected readonly numeric ret_value;
		
		protected abstract void PerformCalculations();

		protected readonly CallDependency Dependents;
        private bool _isFirstCalculation = true;

        public numeric Value {
	        get {
		        // Reading Value is what triggers calculation, so Length, Timestamps, PointStyles
		        // and the indexer all compute on first use.
		        if (!(Dependents.Calculated))
			        Calculate(); 
		        return ret_value;
	        }
        }

        /// <summary>
        /// Without a depth, the result keeps int.MaxValue bars of history.
        /// </summary>
        protected Functor() : this(int.MaxValue)
        { }

        protected Functor(int deep_of_history)
        {
            Dependents = new CallDependency(this.Calculate);
            ret_value = Dependents.Add(new numeric(0,deep_of_history));
        }

        public void Calculate()
        {
	        // The dependency is marked calculated before computing, so a read of Value inside
	        // PerformCalculations returns the current ret_value instead of re-entering Calculate.
	        Dependents.Calculated = true;
            if (_isFirstCalculation)
            {
                Initialize();
                _isFirstCalculation = false;
            }
	        PerformCalculations();
            PostCalculate();
        }

	    protected virtual void Initialize()
	    {
	    }

	    public override int Length => Value.Length;
	    public override PointStyles PointStyles => Value.PointStyles;
	    public override string Text => GetType().Name + Value.Text;
	    public override ITimeArr Timestamps => Value.Timestamps;

	    public override double this[int Index, SeriesOrder SeriesOrder] { 
		    get => Value[Index, SeriesOrder];
		    set => throw new NotSupportedException();
	    }

	    public void PreCalculate(bool newBar) {
		    Dependents.PreCalculate(newBar);
	    }
	    public void PostCalculate() {
		    Dependents.PostCalculate();
	    }

	    protected Series Call(Type t, string FunctionName, params object[] parameters) {
		    return new CustomMethodSeries(t, FunctionName, parameters);
	    }
	    /// <summary>
	    /// Both branch values are evaluated before the call, unlike with the ?: operator.
	    /// </summary>
	    protected double iff(bool condition, double True, double False) {
		    return condition ? True : False;
	    }
	    [ELComplexSynonymAttribute(Target = CompileTarget.Strategy)]
	    public Custom.Strategy.CustomStrategy Strategy => Indicator as Custom.Strategy.CustomStrategy ?? throw new Exception("Strategy context is unavailable");

	    [ELComplexSynonym()]
	    public CustomIndicator Indicator => CustomIndicatorInternal.CurrentContext as CustomIndicator;

	    protected double Point => Indicator.ContractInfo.Point;

	    protected CustomIndicatorInternal.SwitchDataLabel Of(int n) => Indicator.Of(n);

	    protected T Data<T>(CustomIndicatorInternal.SwitchDataLabel of, T expr) => Indicator.Data<T>(of, expr);

	    public void Print(params object[] p) => Indicator.Print(p);
	}
}
