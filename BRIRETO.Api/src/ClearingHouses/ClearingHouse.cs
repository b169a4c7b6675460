/*
 * Immutable clearing house record pairing a required ID with a required display name. Ordering
 * uses only the ID, and ToString returns the name.
 */
using System;

namespace BRIRETO.Api.ClearingHouses
{
    public sealed class ClearingHouse : IComparable
    {
        public ClearingHouse(ClearingHouseID id,
            string name)
        {
            ID = id ?? throw new ArgumentNullException(nameof(id));
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        public ClearingHouseID ID { get; }
        public string Name { get; }

        /// <summary>
        /// An argument that is not a ClearingHouse, or is null, reaches ID.CompareTo as null. The
        /// name never affects ordering.
        /// </summary>
        public int CompareTo(object obj) => ID.CompareTo((obj as ClearingHouse)?.ID);

        public override string ToString() => Name;
    }
}
