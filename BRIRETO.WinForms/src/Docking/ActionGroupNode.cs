/*
 * Represents a whole action group as a draggable node. It builds a drop-down button or menu item
 * showing the group's text and image. Once the item has been inserted, AfterInsert fills its
 * drop-down with one entry per visible action and binds each entry to its action. Empty tells
 * whether the group has any visible action at all.
 */
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking.ToolStrips;

namespace BRIRETO.WinForms.Docking
{
    /////////////////////////////////////////////////////////////////////////////////////////////
    internal class ActionGroupNode : BaseNode
    {
        //-----------------------------------------------------------------------------------------
        public readonly ActionGroup ActionGroup;

        //-----------------------------------------------------------------------------------------
        public ActionGroupNode(ActionGroup actionGroup)
        {
            // Holds the group for CreateButton, CreateMenu and AfterInsert; Text is copied once
            // here and is not refreshed afterwards.
            ActionGroup = actionGroup;
            Text = actionGroup.LocalizedText;
            ToolTipText = Resources.Localize("Drag to insert the whole group");
        }

        //-----------------------------------------------------------------------------------------
        public bool Empty
        {
            get
            {
                // True when no action is visible, which includes a group with no actions at all.
                foreach (Action action in ActionGroup.Actions)
                    if (action.Visible)
                        return false;
                return true;
            }
        }

        //-----------------------------------------------------------------------------------------
        public override ToolStripItem CreateButton()
        {
            ToolDropDownButton button = new ToolDropDownButton();
            button.Text = ActionGroup.LocalizedText;
            button.Image = ActionGroup.ShownImage;
            // Without an image the button shows text only; with one it uses the style held in
            // StripConfigureForm.ImageMode.
            button.DisplayStyle = ActionGroup.ShownImage == null ? ToolStripItemDisplayStyle.Text : StripConfigureForm.ImageMode;
            return button;
        }

        //-----------------------------------------------------------------------------------------
        public override ToolStripItem CreateMenu()
        {
            ToolMenuItem menuItem = new ToolMenuItem();
            menuItem.Text = ActionGroup.LocalizedText;
            menuItem.Image = ActionGroup.ShownImage;
            return menuItem;
        }

        //-----------------------------------------------------------------------------------------
        public override void AfterInsert(ToolStripItem item)
        {
            // Only drop-down items get children; any other item is left as is. Each child is built
            // by ActionNode.CreateMenu and then bound by action name through the group's
            // ActionList; actions hidden at this moment are skipped.
            ToolStripDropDownItem se = item as ToolStripDropDownItem;
            if (se != null)
            {
                foreach (Action action in ActionGroup.Actions)
                {
                    if (!action.Visible) 
                        continue;
                    ToolStripItem it = new ActionNode(action).CreateMenu();
                    se.DropDownItems.Add(it);
                    ActionGroup.ActionList.SetAction(it, action.Name);
                }
            }
        }
    }
}
