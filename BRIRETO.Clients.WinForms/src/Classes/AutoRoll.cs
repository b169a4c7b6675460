using System.Collections.Generic;
using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.Classes
{
    /// <summary>One roll rule of AutoRollConfig: positions of these base symbols in the source month roll to the roll month.</summary>
    [XmlSerializable]
    public class AutoRoll
    {
        [XmlAttribute] public char SourceMonth;
        [XmlAttribute] public char RollMonth;
        public List<string> Contracts = new List<string>();
    }
}
