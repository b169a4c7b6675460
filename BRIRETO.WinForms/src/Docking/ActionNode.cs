/*
 * Wraps a single action as a draggable node; StripConfigureForm produces its button and menu item,
 * and the inserted item is then bound to the action by name.
 */
using System.Windows.Forms;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.Docking
{
    /////////////////////////////////////////////////////////////////////////////////////////////
    internal class ActionNode : BaseNode
    {
        private readonly Action _action;

        //-----------------------------------------------------------------------------------------
        public ActionNode(Action action)
        {
            _action = action;
            Text = action.LocalizedText;
            ToolTipText = action.LocalizedToolTipText;
            // A negative action image index leaves the node's ImageIndex untouched; otherwise it
            // is shifted up by one, so action index 0 becomes node index 1.
            if (action.ImageIndex > -1)
                ImageIndex = action.ImageIndex + 1; // for special submenu
        }

        //-----------------------------------------------------------------------------------------
        public override ToolStripItem CreateButton()
        {
            ToolStripItem button = StripConfigureForm.CreateButtonFor(_action);
            // Actions without an image are shown as text only.
            button.DisplayStyle = _action.ShownImage == null ? ToolStripItemDisplayStyle.Text : StripConfigureForm.ImageMode;
            return button;
        }

        //-----------------------------------------------------------------------------------------
        public override ToolStripItem CreateMenu()
        {
            return StripConfigureForm.CreateMenuItemFor(_action);
        }

        //-----------------------------------------------------------------------------------------
        public override void AfterInsert(ToolStripItem item)
        {
            // Binding happens only after insertion, by action name, through the action's own
            // ActionList.
            _action.ActionList.SetAction(item, _action.Name);
        }
    }
}
