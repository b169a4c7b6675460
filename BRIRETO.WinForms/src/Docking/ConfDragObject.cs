using System.Windows.Forms;

namespace BRIRETO.WinForms.Docking
{
    /// <summary>   Drag information container </summary>
    internal class ConfDragObject
    {
        /// <summary> Initializes a new instance </summary>
        public ConfDragObject(ToolStripItem item)
        {
            _Item = item;
        }

        /// <summary> Initializes a new instance </summary>
        public ConfDragObject(BaseNode node)
        {
            _Node = node;
        }
        
        /// <summary> Returns internal item </summary>
        public ToolStripItem Item { get { return _Item; } }
        private readonly ToolStripItem _Item;

        /// <summary> Returns internal node </summary>
        public BaseNode Node { get { return _Node; } }
        private readonly BaseNode _Node;
    }
}
