/*
 * Defines a delegate type for handlers that receive a single Task.
 */
using System.Windows.Forms;
using BRIRETO.WinForms;

namespace BRIRETO.Clients.WinForms.Dialogs.TaskManager {
  public delegate void TaskEventHandler(Task task);
}
