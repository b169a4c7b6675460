/*
 * Lists update jobs in single-selection mode; setting ReadOnly blocks some user input.
 */
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Web_References.UpdateManager;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    public class UpdateJobListView : ExtEditableListView<UpdateJob, UpdateJobList, UpdateJobView>
    {
        public bool ReadOnly { get; set; }
        
        public UpdateJobListView()
        {
            MultiSelect = false;
        }
        
        protected override void WndProc(ref Message m)
        {
            // While ReadOnly is set, the three listed window messages are not passed to the base
            // handler; the control only takes focus, so those inputs cannot reach the list.
            if (ReadOnly)
            {
                if (m.Msg == 0x0201 || m.Msg == 0x0100 || m.Msg == 0x0204)
                {
                    Focus();
                    return;
                }
            }
            base.WndProc(ref m);
        }
    }
}
