/*
 * Defines the update list's columns: the row itself, the title, installed and new versions,
 * whether the update is mandatory, a check box for the user's choice, and the progress text.
 */
using System;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    public class UpdateJobView : ExtView<UpdateJob>
    {
        /// <summary>
        /// A critical job is always drawn checked; for example, IsCritical true with ShouldUpdate
        /// false still shows Checked. The toggle action flips ShouldUpdate even for critical jobs,
        /// and the setter raises ShouldUpdateChanged. The Type column shows "Mandatory" for
        /// critical jobs and "Optional" otherwise.
        /// </summary>
        public UpdateJobView()
            : base(ThisColumn,
                new ColumnBuilder<UpdateJob, string>(nameof(UpdateJob.Title))
                    .Read(job => job.Title)
                    .Build(),
                new ColumnBuilder<UpdateJob, string>("Installed Version")
                    .Read(job => job.InstalledVersion)
                    .Build(),
                new ColumnBuilder<UpdateJob, string>("New Version")
                    .Read(job => job.NewVersion)
                    .Build(),
                new ColumnBuilder<UpdateJob, bool>("Type")
                    .Read(job => job.IsCritical)
                    .Format(x => x ? "Mandatory" : "Optional")
                    .Build(),
                new CheckBoxColumn<UpdateJob, bool>("Update",
                    uj => uj.ShouldUpdate,
                    item => item.IsCritical || item.ShouldUpdate 
                                ? CheckBoxCellState.Checked 
                                : CheckBoxCellState.Unchecked,
                    item => item.ShouldUpdate = !item.ShouldUpdate),
                new ColumnBuilder<UpdateJob, string>("Progress")
                    .Read(job => job.Progress)
                    .Build()
            )
        {
        }
    }
}
