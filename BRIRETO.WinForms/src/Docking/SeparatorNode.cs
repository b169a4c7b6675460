/*
 * A draggable node that inserts a separator; the same ToolSeparator type is produced for tool
 * strips and for menus, and nothing needs binding after insertion.
 */
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking.ToolStrips;

namespace BRIRETO.WinForms.Docking
{
    /////////////////////////////////////////////////////////////////////////////////////////////
    internal class SeparatorNode : BaseNode
    {
        //-----------------------------------------------------------------------------------------
        public SeparatorNode()
        {
            Text = Resources.Localize("Separator");
            ToolTipText = Resources.Localize("Drag to insert separator");
        }

        //-----------------------------------------------------------------------------------------
        public override ToolStripItem CreateButton()
        {
            // A new separator is created on every call; CreateMenu returns the same type, and
            // AfterInsert has nothing to bind.
            return new ToolSeparator();
        }

        //-----------------------------------------------------------------------------------------
        public override ToolStripItem CreateMenu()
        {
            return new ToolSeparator();
        }

        //-----------------------------------------------------------------------------------------
        public override void AfterInsert(ToolStripItem item)
        {
        }
    }
}
