/*
 * Saved layout entry for a standard view column: a width and a visibility flag, serialized with
 * the title.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace BRIRETO.WinForms.ExtList.Views
{
    [XmlSerializable]
    public class ColumnState : ColumnStateBase
    {
        /// <summary>
        /// -1 marks an unset width; because of DefaultValue, XmlSerializer omits fields that still
        /// hold their default value.
        /// </summary>
        [DefaultValue(-1)] public int Width = -1;

        [DefaultValue(true)] public bool Visible = true;

        public override void SetVisibility(bool isVisible)
        {
            Visible = isVisible;
        }

        public override string ToString()
        {
            return base.ToString() + ": " + (Visible ? "Visible" : "Hidden");
        }
    }
}
