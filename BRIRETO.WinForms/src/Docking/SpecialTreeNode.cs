/*
 * A tree node that cannot be dragged: Draggable is always false, and CreateButton, CreateMenu and
 * AfterInsert throw, so callers must check Draggable before asking it for items.
 */
using System;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.Docking
{
    /////////////////////////////////////////////////////////////////////////////////////////////
    internal class SpecialTreeNode : BaseNode
    {
        //-----------------------------------------------------------------------------------------
        public SpecialTreeNode()
        {
            Text = Resources.Localize("Special");
        }

        //-----------------------------------------------------------------------------------------
        public override bool Draggable
        {
            get
            {
                // Returning false here is what keeps callers that honour Draggable away from the
                // throwing methods below.
                return false;
            }
        }

        //-----------------------------------------------------------------------------------------
        public override ToolStripItem CreateButton()
        {
            // Throws a plain Exception instead of returning null, so a misuse surfaces at once.
            throw new Exception("SpecialTreeNode cannot support drag&drop");
        }

        //-----------------------------------------------------------------------------------------
        public override ToolStripItem CreateMenu()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        //-----------------------------------------------------------------------------------------
        public override void AfterInsert(ToolStripItem item)
        {
            throw new Exception("SpecialTreeNode cannot support drag&drop");
        }
    }
}
