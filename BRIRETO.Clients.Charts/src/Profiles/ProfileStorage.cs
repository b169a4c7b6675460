/*
 * Keeps the shared, serialisable list of chart profiles, addressed by exact name. Save stores a
 * clone, replacing any entry with the same name or appending one. It then clears contract data and
 * resets axis bounds on the stored copy. Find and Remove match by name.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Details;

namespace BRIRETO.Clients.Charts.Profiles
{
    public class ProfileStorage
    {
        [XmlSerializable]
        public List<ChartProfile> List = new List<ChartProfile>();

        [XmlSerializable]
        [XmlAttribute]
        public bool HasMigrationAcknowledged
        {
            get;
            set;
        }

        public static ProfileStorage Instance
        {
            get { return Singleton<ProfileStorage>.Instance; }
        }

        public ChartProfile Find(string name)
        {
            return List.Find(profile => profile.Name == name);
        }

        public void Save(ChartProfile profile)
        {
            if (string.IsNullOrEmpty(profile.Name))
            {
                // An empty or null name is rejected before anything is stored.
                throw new Exception("Chart profile name can't be empty");
            }

            // The cleanup below works on the object returned by Clone, not on the profile passed
            // in.
            profile = profile.Clone();
            int index = List.IndexOf(Find(profile.Name));
            if (index == -1)
            {
                List.Add(profile);
            }
            else
            {
                List[index] = profile;
            }

            foreach (var source in profile.Sources)
            {
                source.ContractInfo = null;
                var axis = source.AxisType == AxisType.Left ? source.AreaProfile.PrimaryAxis : source.AreaProfile.SecondaryAxis;
                // Both bounds become NaN on the axis the source uses: the primary axis for
                // AxisType.Left and the secondary axis otherwise.
                axis.LowerBound = axis.UpperBound = double.NaN;
            }
        }

        public void Remove(string name)
        {
            // An unknown name finds null, and removing null leaves the list unchanged.
            List.Remove(Find(name));
        }
    }
}
