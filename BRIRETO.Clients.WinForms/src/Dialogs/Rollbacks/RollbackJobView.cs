/*
 * Defines the rollback list's columns: the row itself, the job's new version, and its update date
 * shown as a short date.
 */
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.Clients.WinForms.Dialogs.Update;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Dialogs.Rollbacks
{
    public class RollbackJobView : ExtView<UpdateJob>
    {
        /// <summary>
        /// UpdateInfo cannot be null here, because the UpdateJob constructor rejects null, so the
        /// date column reads through it directly.
        /// </summary>
        public RollbackJobView() : base(ThisColumn,
            new ColumnBuilder<UpdateJob, string>("Version")
                .Read(job => job.NewVersion)
                .Build(),
            new ColumnBuilder<UpdateJob, System.DateTime>("Update date")
                .Read(o => o.UpdateInfo.UpdateDate)
                .Format(ShortDateFormatter.Format_)
                .Build()
        )
        {
            
        }
    }
}
