/*
 * Asks the update web service whether a newer main build exists for the running version. If one
 * does, it shows the update dialog and turns the outcome into Continue or Exit. The manager, job
 * and dialog factories are injected and null-checked, and Check chains three steps: the server
 * query, job creation and the dialog.
 */
using System;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Web_References.UpdateManager;
using LanguageExt;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    public interface ICheckUpdates
    {
        CheckUpdates.UpdateResult Check();
    }

    public class CheckUpdates : ICheckUpdates
    {
        /// <summary>
        /// Only two values are exposed, through Continue and Exit. default(UpdateResult) also has
        /// ShouldExit false, so it behaves like Continue.
        /// </summary>
        public struct UpdateResult
        {
            public static UpdateResult Continue
            {
                get { return new UpdateResult(false); }
            }

            public static UpdateResult Exit
            {
                get { return new UpdateResult(true); }
            }

            UpdateResult(bool shouldExit)
            {
                ShouldExit = shouldExit;
            }

            public bool ShouldExit { get; }
        }

        readonly ICreateUpdateManager _createUpdateManager;
        readonly ICreateUpdateJob _createUpdateJob;
        readonly ICreateUpdateDialog _createUpdateDialog;

        public CheckUpdates(
            ICreateUpdateManager createUpdateManager,
            ICreateUpdateJob createUpdateJob,
            ICreateUpdateDialog createUpdateDialog)
        {
            _createUpdateManager = createUpdateManager ?? throw new ArgumentNullException(nameof(createUpdateManager));
            _createUpdateJob = createUpdateJob ?? throw new ArgumentNullException(nameof(createUpdateJob));
            _createUpdateDialog = createUpdateDialog ?? throw new ArgumentNullException(nameof(createUpdateDialog));
        }

        public UpdateResult Check()
        {
            // If the chain yields no job, the result is Continue and no dialog is shown.
            return Try
                .Bind(() => GetMainUpdateJob(_createUpdateManager.Create(), GetCurrentAssemblyVersion.Get()))
                .Map(GetResultFromDialog)
                .IfNone(UpdateResult.Continue);
        }

        /// <summary>
        /// Exit when the job is critical, whatever happened in the dialog, or when the dialog
        /// reports a successful update. Continue is returned only for a non-critical job that was
        /// not installed.
        /// </summary>
        private UpdateResult GetResultFromDialog(UpdateJob job)
        {
            using (var updateDialog = _createUpdateDialog.Create(job))
            {
                updateDialog.ShowDialog();
                return (job.IsCritical || updateDialog.IsUpdateSuccess())
                    ? UpdateResult.Exit
                    : UpdateResult.Continue;
            }
        }

        /// <summary>
        /// Queries with the brand, the client type, the fixed "4.0" argument and the current
        /// version. IsNew false gives None, and Optional also turns a null job into None.
        /// </summary>
        private Option<UpdateJob> GetMainUpdateJob(UpdateManager updateManager, string curVersion)
        {
            var mainUpdateInfo = updateManager.CheckUpdateBranched(
                Global.Labeling.BrandID, Global.Labeling.ClientTypeID, "4.0",
                curVersion);
            if (!mainUpdateInfo.IsNew)
            {
                return Prelude.None;
            }

            return Prelude.Optional(_createUpdateJob.CreateMainUpdateJob(curVersion, mainUpdateInfo));
        }
    }
}
