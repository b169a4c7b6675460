/*
 * Holds one configured feed, with its link, display name and an enabled flag that defaults to
 * true, and marks each field for XML serialization. Equality and hashing use only the link, so two
 * entries with the same link but different names count as equal.
 */
using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.News
{
    public class StoredFeed
    {
        [XmlSerializable]
        public string Link;

        [XmlSerializable]
        public string Name;

        [XmlSerializable]
        [System.ComponentModel.DefaultValue(true)]
        public bool Enabled = true;

        public StoredFeed()
        {
        }

        public StoredFeed(string link, string name)
        {
            Link = link;
            Name = name;
        }

        public StoredFeed Clone()
        {
            // The copy is shallow, but every field is a string or a bool, so changing the copy's
            // fields leaves the original unchanged.
            return (StoredFeed)MemberwiseClone();
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;

            return Link.Equals(((StoredFeed)obj).Link);
        }

        public override int GetHashCode()
        {
            return Link.GetHashCode();
        }
    }
}
