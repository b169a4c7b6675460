/*
 * A combo box for tool strips that is not auto-sized. When its Tag holds an action list in runtime
 * design mode, a left mouse press drags the combo box instead of being handled normally.
 */
using System.Windows.Forms;
using BRIRETO.WinForms.ActionList;

namespace BRIRETO.WinForms.Docking.ToolStrips
{
    public class ToolComboBox : ToolStripComboBox
    {
        internal ActionList.ActionList ActionList
        {
            get
            {
                return Tag as ActionList.ActionList;
            }
        }

        public ToolComboBox()
        {
            AutoSize = false;
        }
      
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // In the drag case the base mouse-down handling is skipped, so the press only starts
            // the drag.
            if (ActionList != null && ActionList.DesignAtRuntime && e.Button == MouseButtons.Left)
            {
                // Drag Started..
                Owner.DoDragDrop(new ConfDragObject(this), DragDropEffects.All);
            }
            else
                base.OnMouseDown(e);
        }

    }
}
