/*
 * A draggable node that inserts an empty sub-menu, a drop-down button on tool strips or a menu
 * item in menus, both captioned with the localized placeholder "Some Text"; nothing needs binding
 * after insertion.
 */
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking.ToolStrips;

namespace BRIRETO.WinForms.Docking
{
    /////////////////////////////////////////////////////////////////////////////////////////////
    internal class SubmenuTreeNode : BaseNode
    {
        //-----------------------------------------------------------------------------------------
        public SubmenuTreeNode()
        {
            Text = Resources.Localize("Submenu");
            ToolTipText = Resources.Localize("Drag to insert simple sub-menu");
        }

        //-----------------------------------------------------------------------------------------
        public override ToolStripItem CreateButton()
        {
            // Starts with no drop-down entries; unlike ActionGroupNode, AfterInsert adds none.
            ToolDropDownButton item = new ToolDropDownButton();
            item.Text = Resources.Localize("Some Text");
            return item;
        }

        //-----------------------------------------------------------------------------------------
        public override ToolStripItem CreateMenu()
        {
            ToolMenuItem item = new ToolMenuItem();
            item.Text = Resources.Localize("Some Text");
            return item;
        }

        //-----------------------------------------------------------------------------------------
        public override void AfterInsert(ToolStripItem item)
        {
        }
    }
}
