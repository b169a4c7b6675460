/*
 * Draws tasks that are no longer relevant in gray; every other task keeps the base colorer's
 * color.
 */
using BRIRETO.WinForms.ExtList.Colors;
using System.Drawing;

namespace BRIRETO.Clients.WinForms.Dialogs.TaskManager
{
    public class TaskColorer : Colorer<Task>
    {
        public override Color Get(Task item)
        {
            if (!item.IsRelevant)
            {
                return Color.Gray;
            }
            return base.Get(item);
        }
    }
}
