/*
 * Describes one row of the update list: the versions, whether the update is mandatory, a progress
 * text and the user's choice to install it, with an event raised whenever that choice is set.
 */
using System;
using BRIRETO.Clients.WinForms.Web_References.UpdateManager;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    public class UpdateJob
    {
        private bool _shouldUpdate = true;

        /// <summary>
        /// Read from the global application title once, when the job is constructed.
        /// </summary>
        public string Title { get; } = Classes.Global.Global.Labeling.AppTitle;
        public string NewVersion { get; }
        public string InstalledVersion { get; }
        public string Progress { get; set; } = "";
        public bool IsCritical { get; }
        public event System.Windows.Forms.MethodInvoker ShouldUpdateChanged;
        public UpdateInfo UpdateInfo { get; }

        public bool ShouldUpdate
        {
            get => _shouldUpdate;
            set
            {
                // The event fires on every set, even when the value does not change; ShouldUpdate
                // starts as true.
                _shouldUpdate = value;
                ShouldUpdateChanged?.Invoke();
            }
        }
        
        public UpdateJob(bool isCritical, string newVersion, string installedVersion, UpdateInfo updateInfo)
        {
            UpdateInfo = updateInfo ?? throw new ArgumentNullException(nameof(updateInfo));
            IsCritical = isCritical;
            NewVersion = newVersion ?? throw new ArgumentNullException(nameof(newVersion));
            InstalledVersion = installedVersion ?? throw new ArgumentNullException(nameof(installedVersion));
        }
    }
}
