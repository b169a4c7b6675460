/*
 * A drop-down button that starts a drag of itself on a left press while its strip is in runtime
 * design mode, and whose drop-down accepts dragged items in that mode. It saves and restores its
 * text and child items as XML through the DockContainer helpers, and skips them when an action is
 * bound to it.
 */
using System.Windows.Forms;
using System.Xml;
using BRIRETO.WinForms.ActionList;

namespace BRIRETO.WinForms.Docking.ToolStrips
{
    public class ToolDropDownButton : ToolStripDropDownButton, IViewState
    {
        public ToolDropDownButton()
        {
            DropDown.AllowDrop = true;
            // AllowDrop lets the drop-down raise drag events at all; the DragOver handler then
            // decides whether the effect is allowed.
            DropDown.DragOver += DropDown_DragOver;
        }

        /// <summary>
        /// Resolves only when the owner is this namespace's ToolStrip, which carries
        /// DesignAtRuntime and ActionList.
        /// </summary>
        private ToolStrip ToolStrip => Owner as ToolStrip;

        internal ActionList.ActionList ActionList
        {
            get
            {
                return Tag as ActionList.ActionList;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if ((Owner as ToolStrip).DesignAtRuntime)
            {
                if (e.Button == MouseButtons.Left)
                {
                    // Drag Started..
                    Owner.DoDragDrop(new ConfDragObject(this), DragDropEffects.All);
                }
            }
        }

        /// <summary>
        /// Allows drops only in design mode; otherwise the effect is left as it was set.
        /// </summary>
        private void DropDown_DragOver(object sender, DragEventArgs e)
        {
            if (ToolStrip.DesignAtRuntime)
                e.Effect = DragDropEffects.All;
        }

        public void WriteState(XmlWriter state)
        {
            // Only a button with no action bound in the strip's action list writes its Text and
            // children; the children are written with the Tag-based list.
            if (string.IsNullOrEmpty(ToolStrip.ActionList.GetAction(this)))
            {
                state.WriteAttributeString("Text", Text);
                DockContainer.WriteToolStipItems(ActionList, state, DropDownItems);
            }
        }

        /// <summary>
        /// Text is restored only when the attribute is present, but children are always read into
        /// DropDownItems.
        /// </summary>
        public void ReadState(XmlElement state)
        {
            if (state.Attributes["Text"] != null)
            {
                Text = state.Attributes["Text"].Value;
            }
            DockContainer.ReadToolStripItems(ActionList, state, DropDownItems);
        }
    }
}
