/*
 * Queues builds of custom indicator references as BuildTask items and brackets each batch with
 * BeginUpdate and EndUpdate on the indicator-list-changed notifier. BuildAllAsync first runs the
 * compiled-output cleanup and then queues every reference that is not an El library. In a batch,
 * only the last reference's callbacks are wrapped to call EndUpdate, so the update closes when
 * that last task reports success or failure. The per-reference overload only enqueues and returns
 * at once; the work happens wherever the queue runs its tasks.
 */
using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.Clients.Charts.Custom.Ref;
using BRIRETO.Clients.Charts.TimeSeries;
using LanguageExt;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Clients.Charts.Custom.Assemblies
{
    internal class BuildTimeSeriesAssemblyAsync : IBuildTimeSeriesAssemblyAsync
    {
        private readonly IEnqueueCiBuildTask _enqueueCiBuildTask;
        private readonly ICleanupCompiled _cleanupCompiled;
        private readonly IRaiseIndicatorListChangedEvent _raiseIndicatorListChangedEvent;
        private readonly IGetCiRefs _getCiRefs;

        public BuildTimeSeriesAssemblyAsync(
            IEnqueueCiBuildTask enqueueCiBuildTask, ICleanupCompiled cleanupCompiled,
            IRaiseIndicatorListChangedEvent raiseIndicatorListChangedEvent, IGetCiRefs getCiRefs)
        {
            _enqueueCiBuildTask = enqueueCiBuildTask;
            _cleanupCompiled = cleanupCompiled;
            _raiseIndicatorListChangedEvent = raiseIndicatorListChangedEvent;
            _getCiRefs = getCiRefs;
        }

        public void BuildAsync(
            CIRef ciRef, bool forceRebuild,
            Action<CIRef, Option<CICompileError>> completed = null,
            Action<CIRef, Exception> failed = null)
                => _enqueueCiBuildTask.Enqueue(new BuildTask(ciRef, forceRebuild, completed, failed));

        public int BuildAllAsync(Action<CIRef, Option<CICompileError>> completed, Action<CIRef, Exception> failed)
        {
            // Cleanup runs before the reference list is read, so the rebuild starts from an
            // emptied compiled state.
            _cleanupCompiled.Cleanup();

            return BuildAsync(
                _getCiRefs.Get().Where(ciRef => !ciRef.IsElLibrary).ToList(),
                completed,
                failed);
        }

        public int BuildAsync(
            IReadOnlyList<CIRef> ciRefs,
            Action<CIRef, Option<CICompileError>> completed,
            Action<CIRef, Exception> failed)
        {
            // Counts the references as they are queued; it also tells the loop which reference is
            // the last. For three references it reaches 3 on the third one.
            int current = 0;

            _raiseIndicatorListChangedEvent.BeginUpdate();
            foreach (var ciRef in ciRefs)
            {
                current++;

                if (current == ciRefs.Count)
                {
                    // Only this task gets wrapped callbacks. Both wrappers call completed and
                    // failed directly, so those two must be non-null here, unlike in the
                    // single-reference overload where they default to null.
                    BuildAsync(ciRef, forceRebuild: true,
                        ((@ref, errors) =>
                        {
                            _raiseIndicatorListChangedEvent.EndUpdate();
                            completed.Invoke(@ref, errors);
                        }),
                        ((@ref, errors) =>
                        {
                            _raiseIndicatorListChangedEvent.EndUpdate();
                            failed.Invoke(@ref, errors);
                        }));
                }
                else
                {
                    BuildAsync(ciRef, forceRebuild: true, completed, failed);
                }
            }

            // With an empty list no task exists to call EndUpdate, so the update is closed here
            // and 0 is returned.
            if (current == 0)
                _raiseIndicatorListChangedEvent.EndUpdate();

            return current;
        }
    }
}
