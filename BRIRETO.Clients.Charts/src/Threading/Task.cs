/*
 * Base unit of chart recalculation. A task wraps an original time series, keeps a working clone in
 * Owner, and forms a tree through ParentTask and Dependents. Prepare must run before Execute, and
 * it walks the tree in four passes, each recursing into dependents: refresh on Insert, compute
 * ranges, clone, then restore sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Utils;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Threading
{
    internal abstract class Task
    {
	    public Task ParentTask { get; set; }
        public readonly List<Task> Dependents = new List<Task>();
        
        public TimeSeriesBase Original { get; }
        public TimeSeriesBase Owner { get; private set; } // cloned instance
        public DataChangedMode Mode { get; set; }

        protected Task(TimeSeriesBase original)
        {
            Original = original;
        }

        public abstract bool EnforceCloning { get; }

	    /// <summary>
	    /// A task is SingleThreading if its original forces it or if any dependent, at any depth,
	    /// is SingleThreading. So one forced node makes every ancestor single-threaded.
	    /// </summary>
	    public ChartExecutionMode PreferredExecutionMode
	    {
		    get
		    {
			    if (Original.IsForceSingleExecution ||
                    Dependents.Any(task => task.PreferredExecutionMode == ChartExecutionMode.SingleThreading))
				    return ChartExecutionMode.SingleThreading;

			    return ChartExecutionMode.Auto;
		    }
	    }

        /// <summary>
        /// Indicators use the hash of their master series, so all tasks on one master series share
        /// an ID and a queue key.
        /// </summary>
        public int ID => ((Original as Indicator)?.MasterSeries ?? Original).GetHashCode();

        public IEnumerable<Task> GetDependents(Func<Task, bool> criteria)
	    {
		    return Dependents.Where(criteria);
	    }

        /// <summary>
        /// Ranges are read from the original before cloning, and sources are restored only after
        /// every clone in the subtree exists.
        /// </summary>
        public void Prepare(ChartExecutionMode mode)
        {
            Refresh();
            FillStartEndLocalAlign();
            CloneHierarchy(mode);
            RestoreSources();
        }

        protected virtual void FillStartEndLocalAlign()
        {
            foreach (var dependent in Dependents)
                dependent.FillStartEndLocalAlign();
        }

        /// <summary>
        /// MultiThreading mode uses RecalcClone, honouring EnforceCloning, and any other mode uses
        /// ResetClone.
        /// </summary>
        private void CloneOriginal(ChartExecutionMode mode)
        {
			Owner = mode == ChartExecutionMode.MultiThreading ?
                Original.RecalcClone(EnforceCloning) : Original.ResetClone();
        }

        private void CloneHierarchy(ChartExecutionMode mode)
        {
            // The parent is cloned first if it has no clone yet, so RestoreSources can point this
            // task's clone at ParentTask.Owner.
            if (ParentTask != null && ParentTask.Owner == null)
                ParentTask.CloneOriginal(mode);

            CloneOriginal(mode);

            foreach (var dependent in Dependents)
                dependent.CloneHierarchy(mode);
        }

        protected virtual void RestoreSources()
        {
            foreach (var dependent in Dependents)
                dependent.RestoreSources();
        }

        protected virtual void Refresh()
        {
            if (Mode != DataChangedMode.Insert) return;

            foreach (var dependent in Dependents)
                dependent.Refresh();
        }

        public abstract void Execute();
    }
}
