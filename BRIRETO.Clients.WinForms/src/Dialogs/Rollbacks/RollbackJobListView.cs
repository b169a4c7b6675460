/*
 * Lists update jobs with RollbackJobView columns and allows only one selected row at a time.
 */
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Dialogs.Update;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Dialogs.Rollbacks
{
    public class RollbackJobListView : ExtEditableListView<UpdateJob, UpdateJobList, RollbackJobView>
    {
        public RollbackJobListView()
        {
            MultiSelect = false;
        }
    }
}
