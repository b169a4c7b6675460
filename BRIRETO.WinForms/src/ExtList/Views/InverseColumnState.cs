/*
 * Column state that stores visibility as one of three style strings; hiding remembers the previous
 * style so that showing restores it.
 */
using System.Xml.Serialization;

namespace BRIRETO.WinForms.ExtList.Views
{
    [XmlSerializable]
    public class InverseColumnState : ColumnStateBase
    {
        public const string Normal = "Normal";
        public const string Bold = "Bold";
        public const string Hidden = "Hidden";
        public string Visibility = Normal;
        private string _oldVisibility = Normal;


        public override void SetVisibility(bool isVisible)
        {
            // Example: Bold, once hidden, becomes Hidden with Bold remembered, and shown again
            // becomes Bold. Because _oldVisibility is private it is not serialized, so a Hidden
            // column reloaded from XML is shown as Normal.
            if (Visibility != Hidden)
                _oldVisibility = Visibility;
            Visibility = isVisible ? _oldVisibility : Hidden;
        }
    }
}
