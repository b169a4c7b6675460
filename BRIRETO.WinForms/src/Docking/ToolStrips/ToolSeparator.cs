/*
 * A separator that can be dragged to a new position while its layout is in runtime design mode.
 */
using System.Windows.Forms;

namespace BRIRETO.WinForms.Docking.ToolStrips
{
    public class ToolSeparator : ToolStripSeparator
    {
        /// <summary>
        /// Walks from the separator to the root strip, then to the DockContainer. That is three
        /// parents above a strip in a ToolStripPanel, or directly the strip's parent. Returns null
        /// when neither matches.
        /// </summary>
        private ActionList.ActionList ActionList
        {
            get
            {
                System.Windows.Forms.ToolStrip strip = Owner;
                if (OwnerItem != null)
                {
                    strip = ToolMenuItem.RootOwner(OwnerItem);
                }
                if (
                    (strip.Parent as ToolStripPanel) != null
                    )
                {
                    return (strip.Parent.Parent.Parent as DockContainer).ActionList;
                }
                else if ((strip.Parent as DockContainer) != null)
                {
                    return (strip.Parent as DockContainer).ActionList;
                }
                return null;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Unlike ToolButton, Tag is not consulted here, so the separator always uses the
            // container's action list.
            if (ActionList != null && ActionList.DesignAtRuntime)
            {
                if (e.Button == MouseButtons.Left)
                {
                    // Drag Started..
                    Owner.DoDragDrop(new ConfDragObject(this), DragDropEffects.All);
                }
            }
        }
    }
}
