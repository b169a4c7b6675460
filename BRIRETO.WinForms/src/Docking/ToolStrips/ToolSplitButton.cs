/*
 * A split button with a toggle-like Checked state, drag support in runtime design mode, and XML
 * persistence of its text and drop-down items. Checked is shown by reporting the button as
 * selected, so a checked button keeps its highlight.
 */
using System.Windows.Forms;
using System.Xml;
using BRIRETO.WinForms.ActionList;

namespace BRIRETO.WinForms.Docking.ToolStrips
{
    public class ToolSplitButton : ToolStripSplitButton, IViewState
    {
        public ToolSplitButton() 
        {
            // AllowDrop lets the drop-down raise drag events, and the DragOver handler accepts
            // them only in design mode.
            DropDown.AllowDrop = true;
            DropDown.DragOver += DropDown_DragOver;
        }
        
        private ToolStrip ToolStrip => Owner as ToolStrip;

        internal ActionList.ActionList ActionList => Tag as ActionList.ActionList;

        private bool _checked;
        public bool Checked
        {
            get { return _checked; }
            set
            {
                // Repaints only on an actual change.
                if (_checked != value)
                {
                    _checked = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Reporting Selected while checked makes the strip draw the highlight even when the mouse
        /// is elsewhere.
        /// </summary>
        public override bool Selected => base.Selected || Checked;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            
            var strip = (Owner as ToolStrip);
            // A missing or non-matching owner is tolerated here and simply starts no drag.
            if (strip != null)
            {
                if (strip.DesignAtRuntime && e.Button == MouseButtons.Left)
                {
                    // Drag Started..
                    strip.DoDragDrop(new ConfDragObject(this), DragDropEffects.All);
                }
            }
        }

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
        /// Text is restored only when the attribute exists, while children are always read into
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
