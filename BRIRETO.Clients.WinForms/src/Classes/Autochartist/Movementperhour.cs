/*
 * Holds one symbol's movement statistics for each hour of the day, mapped from XML elements hour0
 * through hour23 into matching fields. The symbol fields come from the base class. No field here
 * or in the base carries PartialCompareRequired. As a result, the base comparison finds no marked
 * members and partial comparison falls back to the full member-by-member comparison.
 */
using System.Xml.Serialization;
using BRIRETO.Common;

namespace BRIRETO.Clients.WinForms.Classes.Autochartist
{
    ///<summary>
    /// Movementperhour class.
    ///     
    ///     Defines the Movementperhour data.
    ///</summary>
    public class Movementperhour : PowerstatsBaseResult
    {
        /// <summary>
        /// A public parameterless constructor lets XmlSerializer create instances while reading.
        /// </summary>
        public Movementperhour()
        {
        }

        /// <summary>
        /// Hours count from zero, so hour0 is the first hour of the day and hour23 the last, giving
        /// 24 fields in all.
        /// </summary>
        [XmlElement("hour0")]
        public PowerstatsMovement Hour0;

        [XmlElement("hour1")]
        public PowerstatsMovement Hour1;

        [XmlElement("hour2")]
        public PowerstatsMovement Hour2;

        [XmlElement("hour3")]
        public PowerstatsMovement Hour3;

        [XmlElement("hour4")]
        public PowerstatsMovement Hour4;

        [XmlElement("hour5")]
        public PowerstatsMovement Hour5;

        [XmlElement("hour6")]
        public PowerstatsMovement Hour6;

        [XmlElement("hour7")]
        public PowerstatsMovement Hour7;

        [XmlElement("hour8")]
        public PowerstatsMovement Hour8;

        [XmlElement("hour9")]
        public PowerstatsMovement Hour9;

        [XmlElement("hour10")]
        public PowerstatsMovement Hour10;

        [XmlElement("hour11")]
        public PowerstatsMovement Hour11;

        [XmlElement("hour12")]
        public PowerstatsMovement Hour12;

        [XmlElement("hour13")]
        public PowerstatsMovement Hour13;

        [XmlElement("hour14")]
        public PowerstatsMovement Hour14;

        [XmlElement("hour15")]
        public PowerstatsMovement Hour15;

        [XmlElement("hour16")]
        public PowerstatsMovement Hour16;

        [XmlElement("hour17")]
        public PowerstatsMovement Hour17;

        [XmlElement("hour18")]
        public PowerstatsMovement Hour18;

        [XmlElement("hour19")]
        public PowerstatsMovement Hour19;

        [XmlElement("hour20")]
        public PowerstatsMovement Hour20;

        [XmlElement("hour21")]
        public PowerstatsMovement Hour21;

        [XmlElement("hour22")]
        public PowerstatsMovement Hour22;

        /// <summary>
        /// A field stays null when its hour element is absent from the XML.
        /// </summary>
        [XmlElement("hour23")]
        public PowerstatsMovement Hour23;
    }
}
