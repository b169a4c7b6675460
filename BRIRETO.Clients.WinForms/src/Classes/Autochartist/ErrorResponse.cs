/*
 * Maps an AutochartistAPI error reply onto Error entries carrying a numeric id, message text and
 * an integer time-zone offset.
 */
using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.Classes.Autochartist {
    [XmlRoot(Autochartist.XmlRoot)]
    public class ErrorResponse: Autochartist<Error> { }

    public class Error: PartialComparable<Error> {
        [XmlElement("id")]
        public int ErrorID;
        [XmlElement("message")]
        public string Message;
        [XmlElement("mt4timezoneoffset")]
        public int TimeZoneOffset;
    }
}
