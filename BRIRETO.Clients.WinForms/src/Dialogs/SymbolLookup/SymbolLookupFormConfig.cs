/*
 * XML-serializable settings for the symbol lookup dialog: the legs view height, the splitter
 * position and the saved state of each list column.
 */
using BRIRETO.WinForms.ExtList.Views;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup
{
    [XmlSerializableAttribute]
    public class SymbolLookupFormConfig
    {
        [XmlAttribute]
        public int LegsViewHeight;

        [XmlAttribute]
        public int SplitterDistance;

        public List<ColumnState> ColumnStates = new List<ColumnState>();
    }
}
