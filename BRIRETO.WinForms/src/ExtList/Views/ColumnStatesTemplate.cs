/*
 * Named, XML-serializable set of column states that TColumnStates keeps in Templates and applies
 * by name in SetDefaultTemplate.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BRIRETO.WinForms.ExtList.Views
{
    [XmlSerializable]
    public class ColumnStatesTemplate<TState> where TState : ColumnStateBase, new()
    {
        public string Name { get; set; }
        public bool Persistent { get; set; }
        public List<TState> States { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
