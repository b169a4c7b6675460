/*
 * Holds one symbol's movement statistics broken down by weekday, each mapped from a lower-case day
 * element in the XML result; the symbol fields come from the base class.
 */
using System.Xml.Serialization;
using BRIRETO.Common;

namespace BRIRETO.Clients.WinForms.Classes.Autochartist
{
    ///<summary>
    /// Movementperday class.
    ///     
    ///     Defines the Movementperday data.
    ///</summary>
    public class Movementperday : PowerstatsBaseResult
    {
        public Movementperday()
        {
        }

        /// <summary>
        /// Each day field stays null when its element is absent from the XML.
        /// </summary>
        [XmlElement("sunday")]
        public PowerstatsMovement Sunday;

        [XmlElement("monday")]
        public PowerstatsMovement Monday;

        [XmlElement("tuesday")]
        public PowerstatsMovement Tuesday;

        [XmlElement("wednesday")]
        public PowerstatsMovement Wednesday;

        [XmlElement("thursday")]
        public PowerstatsMovement Thursday;

        [XmlElement("friday")]
        public PowerstatsMovement Friday;

        [XmlElement("saturday")]
        public PowerstatsMovement Saturday;
    }
}
