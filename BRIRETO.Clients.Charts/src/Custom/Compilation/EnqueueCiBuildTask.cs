/*
 * Runs custom indicator builds one at a time on a background queue and reports each result through
 * an InvokeControl. Enqueue starts the queue on first use. DoBuildTask, the queue's handler,
 * builds the reference and then posts OnComplete or OnError without waiting for it.
 */
using System;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Custom.Ref;
using BRIRETO.Utils;
using BRIRETO.WinForms.Controls;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.Charts.Custom.Compilation
{
    internal class EnqueueCiBuildTask : IEnqueueCiBuildTask
    {
        private readonly IBuildCiRef _buildCiRef;
        private readonly ThreadedQueue<BuildTask> _buildThreadQueue;
        private readonly InvokeControl _invokeControl = new InvokeControl();

        public EnqueueCiBuildTask(IBuildCiRef buildCiRef)
        {
            _buildCiRef = buildCiRef ?? throw new ArgumentNullException(nameof(buildCiRef));
            _buildThreadQueue = new ThreadedQueue<BuildTask>(DoBuildTask, performerName: "CIBuilder");
        }

        public void Enqueue(BuildTask buildTask)
        {
            // The queue is started lazily, so no worker runs until the first task arrives.
            if (!_buildThreadQueue.IsStarted) _buildThreadQueue.Start();
            _buildThreadQueue.Enqueue(buildTask);
        }

        private void DoBuildTask(BuildTask buildTask)
        {
            try
            {
                var errors = _buildCiRef.Build(buildTask.CIRef, buildTask.Forcibly);
                if (buildTask.OnComplete != null)
                {
                    // BeginInvoke posts the callback and returns, so the worker can move on to the
                    // next task while the callback is pending.
                    _invokeControl.BeginInvoke(
                        (MethodInvoker) (() => buildTask.OnComplete(buildTask.CIRef, errors)));
                }
            }
            catch (Exception e)
            {
                // With no OnError handler the exception is rethrown to the queue's worker rather
                // than dropped.
                if (buildTask.OnError == null) throw;
                _invokeControl.BeginInvoke(buildTask.OnError, buildTask.CIRef, e);
            }
        }
    }
}
