using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.Classes.Autochartist
{
    ///<summary>
    /// TradeIdeas class.
    ///     
    ///     Defines the TradeIdeas data.
    ///</summary>
    [XmlRoot("AutochartistAPI")]
    public class TradeIdeas : Autochartist<TradeIdeasResult>
    {
    }
}
