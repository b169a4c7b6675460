/*
 * Supplies a QuantityEditor as the int editor for list cells: it creates the control, loads a
 * value and reads Value back. Parse and InitializeEditor cast, so they need a control made by
 * CreateControl.
 */
using System.Windows.Forms;
using BRIRETO.WinForms.ExtList;
using BRIRETO.Clients.WinForms.Controls;

namespace BRIRETO.Clients.WinForms.Dialogs.PostAllocation
{
    class QuantityEditorStyle : EditorStyle<int>
    {
        public Control CreateControl()
        {
            var editor = new QuantityEditor();
            editor.RemoveItemsOverMaxQty();
            return editor;
        }

        public int Parse(Control editor)
        {
            return ((QuantityEditor)editor).Value;
        }

        public void InitializeEditor(Control editor, int value)
        {
            ((QuantityEditor)editor).Value = value;
        }
    }
}
