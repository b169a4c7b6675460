/*
 * Recalculation task for an IndicatorBase. After the base source restore, it points each nested
 * indicator's source at the clone of that source's origin. It also marks the owner as historical
 * unless the change is UpdateLast.
 */
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Threading
{
	internal class NTRecalculateTask : RecalcTask
    {
        public new IndicatorBase Owner => base.Owner as IndicatorBase;

        public NTRecalculateTask(IndicatorBase indicator)
            : base(indicator)
        {
		}

        protected override void RestoreSources()
        {
            base.RestoreSources();
            // The copy into an array makes the loop run over a fixed snapshot of the nested
            // indicators.
            var inds = new IndicatorBase[Owner.Indicators.Count];
            Owner.Indicators.CopyTo(inds, 0);
            foreach (var indicator in inds)
                if (indicator.Source != null) indicator.Source = indicator.Source.CloneOrigin != null ? indicator.Source.CloneOrigin.MyClone : indicator.Source;
        }

        public override void Execute()
        {
            Owner.Historical = !(Mode == DataChangedMode.UpdateLast);
			base.Execute();
		}
    }
}
