/*
 * Base for per-column saved state: Title links a state to the view column with the same title, and
 * each subclass decides how visibility is stored.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.ExtList.Views
{
    [XmlSerializable]
    public abstract class ColumnStateBase
    {
        public string Title;

        [Browsable(false)]
        public string LocalizedTitle => Resources.Localize(Title.Trim());

        public abstract void SetVisibility(bool isVisible);

        public override string ToString()
        {
            return Title;
        }
    }
}
