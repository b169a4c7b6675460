/*
 * Builds one recalculation task for every time series in a chart profile, links each indicator's
 * task under the task of its source series, and hands the chosen root tasks to a pool. An Insert
 * change on a history series starts from every task of exact type HistoryRootTask. Any other
 * change starts only from the initiator's own task. The same list is passed as both prepare and
 * run list, so the pool prepares every chosen task before adding any.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Utils;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Threading
{
    internal static class LaunchCustomIndicatorTasks
    {
        public static void Launch(Pool pool, TimeSeriesBase processInitiator, DataChangedMode mode, ChartProfile profile)
	    {
			if (processInitiator == null) throw new System.ArgumentNullException("processInitiator");
			if (profile == null) throw new System.ArgumentNullException("profile");
			
            var tasks = GetTasks(processInitiator, mode, profile.TimeSeries.ToList());
            
			// An empty task list adds nothing to the pool.
			if(tasks.Any())
				pool.Add(tasks, tasks);
        }

        private static IReadOnlyList<Task> GetTasks(TimeSeriesBase processInitiator, DataChangedMode mode, IReadOnlyList<TimeSeriesBase> timeSeries)
        {
            // ToDictionary throws if two series share a Guid; every series gets a task here,
            // indicator or not, before any linking.
            var guidToTask = timeSeries.ToDictionary(series => series.Guid, series => CreateTask(series, mode));

            foreach (var task in guidToTask.Values.Where(task => task.Original is Indicator))
            {
                var indicator = (Indicator)task.Original;

                if (indicator.Source == null)
                    continue;

                // A source that is not in the profile leaves the task without a parent, so it
                // stays a root of its own tree.
                if (!guidToTask.TryGetValue(indicator.Source.Guid, out var parentTask))
                    continue;

                task.ParentTask = parentTask;
                parentTask.Dependents.Add(task);
            }

            if (!ShouldDoFullRecalculation(processInitiator, mode))
                return guidToTask[processInitiator.Guid].AsList();

            return guidToTask.Values.Where(t => t.GetType() == typeof(HistoryRootTask)).ToList();
        }

        private static bool ShouldDoFullRecalculation(TimeSeriesBase processInitiator, DataChangedMode mode)
        {
            return processInitiator.GetType() == typeof(HistoryTimeSeries) && mode == DataChangedMode.Insert;
        }

        private static Task CreateTask(TimeSeriesBase series, DataChangedMode mode)
        {
            var task = series.CreateRecalcTask();

            task.Mode = mode;

            return task;
        }
    }
}
