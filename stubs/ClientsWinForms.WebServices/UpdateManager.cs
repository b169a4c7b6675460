/*
 * Stand-in for the update service's SOAP proxy (web reference UpdateManager): with no update server
 * it reports no newer version, no previous versions and no release notes, so the Trader starts
 * as it is. The data types are those the update dialogs read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BRIRETO.Clients.WinForms.Web_References.UpdateManager
{
    public class UpdateInfo
    {
        public bool IsNew { get; set; }
        public bool IsCritical { get; set; }
        public string Version { get; set; }
        public string Link { get; set; }
        public string ReleaseNotes { get; set; }
        public DateTime UpdateDate { get; set; }
        public int BrandID { get; set; }
        public int ClientTypeID { get; set; }
        public string BranchName { get; set; }
    }

    public class UpdateInfoListResult
    {
        public bool OK { get; set; } = true;
        public string ErrorText { get; set; } = string.Empty;
        public List<UpdateInfo> LatestVersionsList { get; set; } = new List<UpdateInfo>();
        public List<UpdateInfo> ReleaseNotesList { get; set; } = new List<UpdateInfo>();
    }

    public class UpdateManager : Component
    {
        public string Url { get; set; }

        public event GetPreviousVersionsCompletedEventHandler GetPreviousVersionsCompleted;
        public event GetReleaseNotesCompletedEventHandler GetReleaseNotesCompleted;

        /// <summary>No update server: the running version is the newest.</summary>
        public UpdateInfo CheckUpdateBranched(int brandID, int clientTypeID, string branchName, string currentVersion) =>
            new UpdateInfo { IsNew = false, Version = currentVersion, BrandID = brandID, ClientTypeID = clientTypeID, BranchName = branchName };

        public void GetPreviousVersionsAsync(int brandID, int clientTypeID, string branchName, string currentVersion) =>
            StandInCall.Complete(() => GetPreviousVersionsCompleted?.Invoke(this,
                new GetPreviousVersionsCompletedEventArgs(new object[] { new UpdateInfoListResult() }, null, false, null)));

        public void GetReleaseNotesAsync(int brandID, int clientTypeID, string branchName, string fromVersion, string toVersion) =>
            StandInCall.Complete(() => GetReleaseNotesCompleted?.Invoke(this,
                new GetReleaseNotesCompletedEventArgs(new object[] { new UpdateInfoListResult() }, null, false, null)));
    }

    public class CompletedEventArgs<T> : AsyncCompletedEventArgs
    {
        private readonly object[] _results;

        internal CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            _results = results;
        }

        public T Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (T)_results[0];
            }
        }
    }

    public class CheckUpdateCompletedEventArgs : CompletedEventArgs<UpdateInfo>
    {
        internal CheckUpdateCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { }
    }

    public class CheckUpdateBranchedCompletedEventArgs : CompletedEventArgs<UpdateInfo>
    {
        internal CheckUpdateBranchedCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { }
    }

    public class CheckRollbackCompletedEventArgs : CompletedEventArgs<UpdateInfo>
    {
        internal CheckRollbackCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { }
    }

    public class GetInternationalDisclaimerCompletedEventArgs : CompletedEventArgs<string>
    {
        internal GetInternationalDisclaimerCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { }
    }

    public class GetPluginListCompletedEventArgs : CompletedEventArgs<UpdateInfo[]>
    {
        internal GetPluginListCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { }
    }

    public class GetPreviousVersionsCompletedEventArgs : CompletedEventArgs<UpdateInfoListResult>
    {
        internal GetPreviousVersionsCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { }
    }

    public class GetReleaseNotesCompletedEventArgs : CompletedEventArgs<UpdateInfoListResult>
    {
        internal GetReleaseNotesCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { }
    }
}
