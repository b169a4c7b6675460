/*
 * Builds UpdateJob values from server update info, copying IsCritical and converting the server's
 * version string through IConvertVersion.
 */
using BRIRETO.Clients.WinForms.Web_References.UpdateManager;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    public interface ICreateUpdateJob
    {
        UpdateJob CreateMainUpdateJob(string curVersion, UpdateInfo mainUpdateInfo);
        UpdateJob CreateRollbackJob(UpdateInfo updateInfo);
    }

    public class CreateUpdateJob : ICreateUpdateJob
    {
        readonly IConvertVersion _convertVersion;

        /// <summary>
        /// The converter is not null-checked, so a null one fails only when a job is built.
        /// </summary>
        public CreateUpdateJob(IConvertVersion convertVersion)
        {
            _convertVersion = convertVersion;
        }

        public UpdateJob CreateMainUpdateJob(string curVersion, UpdateInfo mainUpdateInfo)
        {
            return new UpdateJob(
                mainUpdateInfo.IsCritical,
                ConvertVersion(mainUpdateInfo.Version),
                curVersion,
                mainUpdateInfo);
        }

        /// <summary>
        /// Rollback jobs carry an empty current version, whereas main jobs keep the running
        /// version.
        /// </summary>
        public UpdateJob CreateRollbackJob(UpdateInfo updateInfo)
        {
            return new UpdateJob(
                updateInfo.IsCritical,
                ConvertVersion(updateInfo.Version),
                "",
                updateInfo);
        }

        string ConvertVersion(string version)
        {
            return _convertVersion.Convert(version);
        }
    }
}
