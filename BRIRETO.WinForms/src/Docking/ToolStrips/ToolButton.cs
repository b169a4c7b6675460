/*
 * A toolbar button that, in runtime design mode, starts a drag of itself on a left mouse press so
 * it can be moved. It takes its action list from Tag, or else finds it by climbing from the item
 * to its root tool strip and then to the DockContainer holding that strip.
 */
using BRIRETO.WinForms.ActionList;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Docking.ToolStrips
{
    public class ToolButton : ToolStripButton
    {
        public ToolButton() {}

        public ToolButton(string Text): base(Text) {}

        internal ActionList.ActionList ActionList
        {
            get
            {
                if (Tag is ActionList.ActionList) return Tag as ActionList.ActionList;
                return FindActionList(this);
            }
        }

        /// <summary>
        /// Nested items resolve to the strip at the top of their menu chain. A strip inside a
        /// ToolStripPanel uses the control three parents up, and a strip placed directly in a
        /// DockContainer uses its parent. Any other case returns null.
        /// </summary>
        internal static ActionList.ActionList FindActionList(ToolStripItem item)
        {
            System.Windows.Forms.ToolStrip strip = item.Owner;
            if (item.OwnerItem != null)
            {
                strip = ToolMenuItem.RootOwner(item.OwnerItem);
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

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Design mode and the left button must both hold before a drag starts; otherwise only
            // the base handling runs.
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
