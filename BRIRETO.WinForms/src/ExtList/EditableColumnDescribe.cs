/*
 * Wraps an existing column so its cells can be edited in place, copying its title, style, field,
 * parent and default visibility. The editor style creates the editor control, fills it with the
 * current value and parses the user's input back into a column value. InitializeEditor fills the
 * editor only for rows that the predicate accepts and reports whether it did. ApplyChanges hands
 * the parsed value to the apply action and then lets an extended style finalize the editor.
 * ExtEditableColumn adds empty mouse hooks and default painting for subclasses to override.
 */
using System;
using System.Windows.Forms;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.WinForms.ExtList
{
    public class EditableColumn<T, TCol> : IndirectColumn<T, TCol>, IEditableColumn
    {
        private readonly ApplyAction<T, TCol> _doApplyChanges;
        private readonly Predicate<T> _shouldShowEditor;
        /// <summary>
        /// Default predicate that accepts every row, so the shorter constructors allow editing on
        /// all rows.
        /// </summary>
        internal static bool True(T item) => true;

        public EditorStyle<TCol> EditorStyle { get; }

        public EditableColumn(Column<T, TCol> original, EditorStyle<TCol> editorStyle, ApplyAction<T, TCol> doApplyChanges)
            : this(original, editorStyle, doApplyChanges, True)
        {
        }

        public EditableColumn(Column<T, TCol> original, EditorStyle<TCol> editorStyle, ApplyAction<T, TCol> doApplyChanges, Predicate<T> shouldShowEditor)
            : base(original.Title, original.Style, original.GetField<TCol>(), original, original.Parent, original.VisibleByDefault)
        {
            EditorStyle = editorStyle;
            _doApplyChanges = doApplyChanges;
            _shouldShowEditor = shouldShowEditor;
        }

        public Control CreateControl(Control parent)
        {
            var control = EditorStyle.CreateControl();
            control.Parent = parent;
            return control;
        }

        /// <summary>
        /// The list item's Tag must hold the row object; a Tag of another type makes the cast
        /// throw.
        /// </summary>
        public void ApplyChanges(ListViewItem item, Control editor)
        {
            // The input is parsed and applied before the editor is finalized, so finalizing cannot
            // affect the value that was stored.
            _doApplyChanges((T)item.Tag, EditorStyle.Parse(editor));

            if (EditorStyle is ExtEditorStyle<TCol> ese)
                ese.FinalizeEditor(editor);
        }

        public bool InitializeEditor(ListViewItem item, Control editor)
        {
            var t = (T)item.Tag;
            // If the predicate rejects the row, the editor is left untouched and false is
            // returned.
            if (_shouldShowEditor(t))
            {
                // Get reads the row's current value through the wrapped field, so the editor
                // starts from the displayed value.
                EditorStyle.InitializeEditor(editor, Get(t));
                return true;
            }

            return false;
        }
    }

    public class ExtEditableColumn<T, TCol> : EditableColumn<T, TCol>, IExtColumn<T>
    {
        public ExtEditableColumn(Column<T, TCol> original, EditorStyle<TCol> editorStyle, ApplyAction<T, TCol> doApplyChanges) 
            : base(original, editorStyle, doApplyChanges, True)
        {
        }

        public ExtEditableColumn(Column<T, TCol> original, EditorStyle<TCol> editorStyle, ApplyAction<T, TCol> doApplyChanges, Predicate<T> shouldShowEditor) 
            : base(original, editorStyle, doApplyChanges, shouldShowEditor)
        {
        }

        public virtual void MouseClick(CellActivityInfo<T> info)
        {
        }

        public virtual void MouseLeave(CellActivityInfo<T> info)
        {
        }

        public virtual void MouseEnter(CellActivityInfo<T> info)
        {
        }

        public virtual void MouseDown(CellActivityInfo<T> info)
        {
        }

        public virtual void MouseUp(CellActivityInfo<T> info)
        {
        }

        public virtual void PaintCell(DrawListViewSubItemEventArgs e, T p, bool isMouseHovered)
        {
            // Leaves the cell to the list view's standard drawing; overrides can paint it
            // themselves instead.
            e.DrawDefault = true;
        }
    }
}
