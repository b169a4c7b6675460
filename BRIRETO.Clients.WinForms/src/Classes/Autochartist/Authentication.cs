/*
 * Maps the Autochartist login reply, read from the AutochartistAPI root, onto Authentication
 * entries holding a session id, error text and an integer time-zone offset.
 */
using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.Classes.Autochartist {
    [XmlRoot(Autochartist.XmlRoot)]
    public class AuthenticationResponse: Autochartist<Authentication> {}

    public class Authentication: PartialComparable<Authentication> {
        [XmlElement("sessionid")]
        public string SessionID;
        [XmlElement("errormessage")]
        public string ErrorMessage;
        [XmlElement("mt4timezoneoffset")]
        public int TimeZoneOffset;
    }
}
