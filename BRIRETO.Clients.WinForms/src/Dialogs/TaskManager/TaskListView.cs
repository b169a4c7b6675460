/*
 * List view that binds the task list to TaskView rows.
 */
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Dialogs.TaskManager
{
    public class TaskListView : ExtListView<Task, TaskList, TaskView>
    {
    }
}
