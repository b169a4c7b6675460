/*
 * Binds the AutochartistAPI root to a response type whose entries are ChartPatternResult objects.
 */
using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.Classes.Autochartist {
    [XmlRoot(Autochartist.XmlRoot)]
    public class ChartPatterns: Autochartist<ChartPatternResult> { }
}
