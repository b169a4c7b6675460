/*
 * Task collection type used by the task manager list view.
 */
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.WinForms.Dialogs.TaskManager
{
    public class TaskList : ExtList<Task>
    {
    }
}
