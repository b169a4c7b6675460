/*
 * Holds the IHistorical objects a calculation depends on and drives them through a two-phase bar
 * cycle. PreCalculate clears Calculated and forwards to the callees, and PostCalculate lets every
 * callee finish before running the owner's own Calculate delegate.
 */
using System.Collections.Generic;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Custom.EL.Runtime;

public class CallDependency {
    public delegate void CalculateDelegate();

    private readonly CalculateDelegate Calculate;
    private readonly List<Dependent> Callees = new List<Dependent>();
    internal bool Calculated;

    internal CallDependency(CalculateDelegate Calculate) {
        this.Calculate = Calculate;
    }

    public T Add<T>(T obj) where T : IHistorical {
        return Add(obj, false);
    }

    /// <summary>
    /// Returns obj unchanged so a dependency can be registered inline where it is created.
    /// </summary>
    public T Add<T>(T obj, bool intrabar) where T : IHistorical {
        Callees.Add(new Dependent(obj, intrabar));
        return obj;
    }

    public void PreCalculate(bool newBar) {
        Calculated = false;
        Callees.ForEach(d => {
            // Intrabar callees are left alone on updates within the same bar and reset only when
            // newBar is true.
            if (newBar || !d.Intrabar) {
                d.Callee.PreCalculate(newBar);
            }
        });
    }

    public void PostCalculate() {
        Callees.ForEach(d => {
            d.Callee.PostCalculate();
        });
        // Skipped if Calculated was set since PreCalculate cleared it.
        if (!Calculated && (Calculate != null)) {
            Calculate();
        }
    }

    internal void Clear() {
        Callees.Clear();
    }

    private class Dependent {
        public readonly IHistorical Callee;
        public readonly bool Intrabar;

        public Dependent(IHistorical Callee, bool Intrabar) {
            this.Callee = Callee;
            this.Intrabar = Intrabar;
        }
    }
}
