/*
 * A menu item used in runtime menu design: items inside a drop-down can be dragged out, and other
 * items or nodes can be dropped onto it. A drop either adds the dragged item to this item's own
 * drop-down, for a top-level item, or inserts it just before this item in its parent's list. It
 * then rebinds the item's action and marks the dock container as edited. The container and action
 * list are found by climbing to the strip at the root of the menu chain.
 */
using System.Windows.Forms;
using System.Xml;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ActionList;

namespace BRIRETO.WinForms.Docking.ToolStrips
{
    public class ToolMenuItem : ToolStripMenuItem, IViewState
    {
        public ToolMenuItem(string Text)
            : this()
        {
            this.Text = Text;
        }

        /// <summary>
        /// Follows OwnerItem links until an item has none and returns that item's Owner. For
        /// example, Sub under File on a menu bar yields the menu bar.
        /// </summary>
        internal static System.Windows.Forms.ToolStrip RootOwner(ToolStripItem _OwnerItem)
        {
            if (_OwnerItem.OwnerItem == null)
            {
                return _OwnerItem.Owner;
            }
            return RootOwner(_OwnerItem.OwnerItem);
        }

        internal ActionList.ActionList ActionList
        {
            get
            {
                if (Tag is ActionList.ActionList) return Tag as ActionList.ActionList;
                return ToolButton.FindActionList(this);
            }
        }

        /// <summary>
        /// Same strip-to-container walk as ToolButton.FindActionList, but it returns the container
        /// itself instead of its action list.
        /// </summary>
        private DockContainer DockContainer
        {
            get
            {
                System.Windows.Forms.ToolStrip strip = Owner;
                if (OwnerItem != null)
                {
                    strip = RootOwner(OwnerItem);
                }
                if (
                    (strip.Parent as ToolStripPanel) != null
                    )
                {
                    return strip.Parent.Parent.Parent as DockContainer;
                }
                else if ((strip.Parent as DockContainer) != null)
                {
                    return strip.Parent as DockContainer;
                }
                return null;
            }
        }

        /// <summary>
        /// AllowDrop on both the entry and its drop-down lets items be dropped on the entry and
        /// into its open list.
        /// </summary>
        public ToolMenuItem()
        {
            AllowDrop = true;

            DropDown.AllowDrop = true;
        }

        protected override void OnDragEnter(DragEventArgs dragEvent)
        {
            base.OnDragEnter(dragEvent);
            // Opening the drop-down while something is dragged over it lets the user reach a
            // nested list to drop into.
            if (HasDropDownItems)
            {
                ShowDropDown();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Only items inside a drop-down start a drag, and the drag is started from the parent
            // item; top-level items keep their normal behaviour.
            if (OwnerItem != null)
            {
                var actionList = ActionList;
                if (
                    actionList != null
                    && actionList.DesignAtRuntime)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        // Drag Started..
                        OwnerItem.DoDragDrop(new ConfDragObject(this), DragDropEffects.All);
                    }
                }
            }
        }

        protected override void OnDragDrop(DragEventArgs dragEvent)
        {
            base.OnDragDrop(dragEvent);

            // The payload carries either a Node, from which a new menu is built, or an existing
            // item that is moved.
            var dragO = Tools.Dragged<ConfDragObject>(dragEvent.Data);
            var sourceItemStrip = dragO.Item;
            ActionList.Action sourceAction = null;

            // A null target means this item sits at the top level of its strip.
            var target = OwnerItem as ToolStripDropDownItem;

            if (dragO.Node != null)
            {
                sourceItemStrip = dragO.Node.CreateMenu();
            }
            else
            {
                // Dropping an item onto itself does nothing.
                if (sourceItemStrip == this)
                {
                    return;
                }
                // The bound action is captured before the move so it can be rebound to the item at
                // its new place.
                sourceAction = ActionList.Find(ActionList.GetAction(sourceItemStrip));
                // Clearing Owner detaches the item from its current strip before it is added here.
                sourceItemStrip.Owner = null;

                // Items that are neither menu items nor combo boxes, such as toolbar buttons, are
                // replaced by a new menu item built for their action.
                if (!(sourceItemStrip is ToolStripMenuItem) && !(sourceItemStrip is ToolStripComboBox))
                {
                    //Context-Menu appears as history-dialog
                    sourceItemStrip = StripConfigureForm.CreateMenuItemFor(sourceAction);
                }
            }

            if (target == null)
            {
                // if no main Item insert as main menu
                DropDownItems.Add(sourceItemStrip);
                ShowDropDown();
            }
            else
            {
                // if type is right insert as submenu

                // insert copied item
                int index = target.DropDownItems.IndexOf(this);
                // Inserting at this item's index puts the dropped item just above it. Dropping
                // onto the third entry (index 2) makes the new item index 2 and moves this one to
                // 3.
                target.DropDownItems.Insert(index, sourceItemStrip);
            }

            // Reassign Action
            if (sourceAction != null)
                ActionList.SetAction(sourceItemStrip, sourceAction.Name);
            else if (dragO.Node != null)
                dragO.Node.AfterInsert(sourceItemStrip);

            // Every completed drop, whether of a moved item or a new node, flags the container as
            // edited.
            DockContainer.MarkEdited();
        }

        protected override void OnDragOver(DragEventArgs dragEvent)
        {
            base.OnDragOver(dragEvent);
            var dragO = Tools.Dragged<ConfDragObject>(dragEvent.Data);
            // A drop is accepted for any ConfDragObject except this item itself or a
            // ToolDropDownButton; anything else shows the no-drop effect.
            if (dragO != null && dragO.Item != this && !(dragO.Item is ToolDropDownButton))
            {
                dragEvent.Effect = DragDropEffects.All;
            }
            else
            {
                dragEvent.Effect = DragDropEffects.None;
            }
        }

        public void WriteState(XmlWriter state)
        {
            // Action-bound items write nothing. Other items write their Text and their children
            // through the DockContainer helper.
            if (string.IsNullOrEmpty(ActionList.GetAction(this)))
            {
                state.WriteAttributeString("Text", Text);
                DockContainer.WriteToolStipItems(ActionList, state, DropDownItems);
            }
        }

        /// <summary>
        /// Restores Text if the attribute is present, then reads children into DropDownItems using
        /// this item's action list.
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
