/*
 * Gives the list view a concrete list type for holding update jobs.
 */
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    public class UpdateJobList : BaseExtList<UpdateJob>
    {
    }
}
