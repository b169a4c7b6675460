using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.Classes.Autochartist
{
    ///<summary>
    /// Timestamp class.
    ///     
    ///     Defines Timestamp data.
    ///</summary> 
    public struct Timestamp : IXmlSerializable, IComparable
    {
        long _Epoch;

        /// <summary>
        /// Epoch (Unix Time) of the timestamp.
        /// </summary>
        public long Epoch
        {
            get { return _Epoch; }
            set
            {
                _Epoch = value;
                _DateTime = FromUnixTime(_Epoch);
            }
        }

        DateTime _DateTime;

        /// <summary>
        /// DateTime of the timestamp.
        /// </summary>
        public DateTime DateTime
        {
            get { return _DateTime; }
            set
            {
                _DateTime = value;
                _Epoch = ToUnixTime(_DateTime);
            }
        }

        public Timestamp(long epoch)
        {
            this = new Timestamp();
            Epoch = epoch;
        }

        /// <summary>
        /// Converts Unix time (seconds elapsed since 1970/01/01) to system DateTime
        /// </summary>
        /// <param name="unixTime">Unix time in seconds</param>
        /// <returns>System DateTime object</returns>
        public static DateTime FromUnixTime(long unixTime)
        {
            var time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return time.AddSeconds(unixTime);
        }

        /// <summary>
        /// Converts system DateTime to Unix Time (seconds elapsed since 1970/01/01
        /// </summary>
        /// <param name="datetime">System DateTime object</param>
        /// <returns>Unix time in seconds</returns>
        public static long ToUnixTime(DateTime datetime)
        {
            var time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return Convert.ToInt64((datetime.ToUniversalTime() - time).TotalSeconds);
        }

        #region IXmlSerializable Members
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            reader.ReadStartElement();
            Epoch = reader.ReadContentAsLong();
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteValue(_Epoch);
        }
        #endregion

        #region IComparable Members
        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <param name="obj">An object to compare with this instance.</param>
        /// <returns>A 32-bit signed integer that indicates the relative order of the comparands.</returns>
        public int CompareTo(object obj)
        {
            if (obj == null) return -1;
            if (obj is Timestamp) return DateTime.CompareTo(((Timestamp) obj).DateTime);
            if (obj is DateTime) return DateTime.CompareTo((DateTime) obj);
            return -1;
        }
        #endregion
    }
}
