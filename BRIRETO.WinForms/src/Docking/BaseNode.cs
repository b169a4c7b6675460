using System.Windows.Forms;

namespace BRIRETO.WinForms.Docking
{
    /// <summary> Entry of the tool bar designer's tree: dragged onto a tool bar or menu it makes an item </summary>
    internal abstract class BaseNode : TreeNode
    {
        public virtual bool Draggable => true;

        public abstract ToolStripItem CreateButton();

        public abstract ToolStripItem CreateMenu();

        public abstract void AfterInsert(ToolStripItem item);
    }
}
