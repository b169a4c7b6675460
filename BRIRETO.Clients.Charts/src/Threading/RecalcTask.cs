/*
 * Recalculates one indicator over a changed range of bars. During Prepare it takes the changed
 * range from the original indicator as Start and End, then points the cloned owner at its parent
 * task's clone. Execute recalculates that range on the clone and posts the change notification
 * through the pool.
 */
using BRIRETO.Clients.Charts.Custom;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Threading
{
    internal class RecalcTask : Task
    {
		public RecalcTask(Indicator indicator)
            : base(indicator)
		{
		}

		public int Start { get; set; }
        public int End { get; set; }

	    public new Indicator Owner => base.Owner as Indicator;
        public new Indicator Original => base.Original as Indicator;

        /// <summary>
        /// A range starting at bar 0 means a full recalculation, so cloning is forced.
        /// </summary>
        public override bool EnforceCloning => Start == 0;

        protected override void FillStartEndLocalAlign()
        {
			var limits = Original.GetChangesRange(Mode);

            Start = limits.Left;
            End = limits.Right;

            Original.LocalAlignExt(Mode);
            base.FillStartEndLocalAlign();
        }

        /// <summary>
        /// Requires a ParentTask whose Owner was already cloned in CloneHierarchy.
        /// </summary>
        protected override void RestoreSources()
        {
            // Set Source to indicator become after cloning - it could be ParentTask or History
            Owner.Initialized = false;
            
			Owner.Source = ParentTask.Owner;

            Owner.Initialized = true;
            
			base.RestoreSources();
        }

        protected override void Refresh()
        {
            // Only Insert changes refresh the original indicator, matching the base rule for
            // dependents.
            if (Mode != DataChangedMode.Insert) return;

            Original.Refresh(Mode);
            base.Refresh();
        }

        public override void Execute()
        {
			var indicator = Owner;
            var seriesRef = indicator.SourceSeriesRef;
            
			// Without a source series reference, nothing is recalculated and no notification is
			// posted.
			if(seriesRef == null)
				return;
			
			var input = new InputSeries(seriesRef);
			var array = new StockArray(seriesRef);

			indicator.Recalculate(Start, End, input, array, Mode);
			// The reported count is End minus Start; for example, Start 95 and End 100 report 5.
			Pool.Instance.PostMessage(() => Original.RaiseSeriesChangedInternal(Mode, End - Start));
        }
    }
}
