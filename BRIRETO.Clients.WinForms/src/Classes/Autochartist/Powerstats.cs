/*
 * Declares the Powerstats reply, whose entries hold three sub-results, and PowerstatsMovement, a
 * low/high pair of doubles read from the low and high elements.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.Classes.Autochartist {
    [XmlRoot(Autochartist.XmlRoot)]
    public class Powerstats: Autochartist<PowerstatsResult> {}

    [SuppressMessage("ReSharper", "NotAccessedField.Global")]
    public class PowerstatsResult: PartialComparable<PowerstatsResult> {
        /// <summary>
        /// Without XmlElement, XmlSerializer takes the field name as the element name, so these
        /// match only elements spelled and capitalised exactly as here.
        /// </summary>
        public Priceangeforecast Priceangeforecast;
        public Movementperhour Movementperhour;
        public Movementperday Movementperday;
    }

    public struct PowerstatsMovement {
        [XmlElement("low")]
        public double Low { get; set; }
        [XmlElement("high")]
        public double High { get; set; }
    }
}
