/*
 * Edits a value of T with an EnumExtCombo listing a set of values, by default those from
 * GFEnum<T>.GetValues shown through a shared CamelFormatter.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Formats;

namespace BRIRETO.WinForms.ExtListView
{
    public class EnumEditorStyle<T> : EditorStyle<T>
    {
        readonly IEnumerable<T> Values;
        readonly Formatter<T> Formatter;

        public EnumEditorStyle() : this(GFEnum<T>.GetValues())
        {
        }

        public EnumEditorStyle(IEnumerable<T> values) : this(values, Singleton<CamelFormatter<T>>.Instance)
        {
        }

        public EnumEditorStyle(IEnumerable<T> values, Formatter<T> formatter)
        {
            Values = values;
            Formatter = formatter;
        }

        public Control CreateControl()
        {
            return new EnumExtCombo<T>(Values, Formatter);
        }

        public T Parse(Control control)
        {
            // Any control other than the EnumExtCombo made by CreateControl is rejected.
            if (!(control is EnumExtCombo<T> combo))
            {
                throw new System.Exception("Wrong editor");
            }
            return combo.SelectedValue;
        }

        public void InitializeEditor(Control control, T value)
        {
            if (!(control is EnumExtCombo<T> combo))
            {
                throw new System.Exception("Wrong editor");
            }
            // Selects the given value in the combo; Parse later reads the selected value back.
            combo.SelectedValue = value;
        }
    }
}
